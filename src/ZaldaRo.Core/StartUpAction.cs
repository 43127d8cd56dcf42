/*
 * Two start-up choices, NewProject and LastProject, as an enum.
 */
namespace ZaldaRo.Core
{
    public enum StartUpAction
    {
        NewProject,
        LastProject
    }
}
