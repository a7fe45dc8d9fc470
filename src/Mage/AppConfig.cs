/// <summary>
/// Names the game's shaders use.
/// </summary>
public static class AppConfig {
    /// <summary>
    /// Alpha texture properties of the shaders, in the order they are looked for.
    /// </summary>
    public static readonly string[] propAlphaTextureInShader = { StringConstants.alphaMap, "_AlphaTex" };
}
