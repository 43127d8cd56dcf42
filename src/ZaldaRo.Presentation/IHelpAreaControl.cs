namespace ZaldaRo.Presentation
{
    /// <summary>
    /// A screen that supplies the help area with its help text and online help context.
    /// </summary>
    public interface IHelpAreaControl
    {
        string Title { get; }

        string Summary { get; }

        string Context { get; }
    }
}
