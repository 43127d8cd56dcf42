namespace ZaldaRo.Presentation.Controls
{
    /// <summary>
    /// Handles a click on a file in a recent file list.
    /// </summary>
    public delegate void FileClickedHandler(object sender, FileClickedHandlerEventArgs args);
}
