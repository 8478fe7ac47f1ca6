namespace IAB
{
    /// <summary>
    /// The web store a WebGL build sells through; no WebGL store is wired yet.
    /// </summary>
    public enum WebGLPlatform
    {
    }
}
