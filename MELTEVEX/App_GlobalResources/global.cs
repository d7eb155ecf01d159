namespace MELTEVEX.App_GlobalResources
{
    /// <summary>
    /// The program's string resources: global.resx (English, the neutral set) and
    /// global.zh-Hans.resx (Chinese). Program.Main and the main window make their ResourceManager
    /// from this type.
    /// </summary>
    internal class @global
    {
    }
}
