namespace Assets.Game.Enums
{
    /// <summary>
    /// mb0 means no mascot. The others match the "&lt;pack&gt;_&lt;mascot&gt;" objects under the
    /// canvas's "Mascots" child.
    /// </summary>
    public enum MascotType
    {
        mb0,
        mb1,
        mb2,
        mb3
    }
}
