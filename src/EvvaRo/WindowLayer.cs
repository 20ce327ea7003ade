namespace EvvaRo
{
    /// <summary>
    /// Named OpenNewWindow flags.
    /// </summary>
    public enum WindowLayer
    {
        RankList = Window.Modal,
    }
}
