/*
 * Lists two deployment page output choices, Auto and Explicit, as an enum.
 */
namespace ZaldaRo.Core
{
    public enum DeploymentPageOutputMode
    {
        Auto,
        Explicit
    }
}
