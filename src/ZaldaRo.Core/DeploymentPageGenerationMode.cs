/*
 * Lists three deployment page generation choices: Auto, FromTemplate and None.
 */
namespace ZaldaRo.Core
{
    public enum DeploymentPageGenerationMode
    {
        Auto,
        FromTemplate,
        None
    }
}
