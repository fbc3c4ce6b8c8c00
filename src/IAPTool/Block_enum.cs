/*
 * Names the App, Boot and Linker blocks, which take the default values zero to two.
 */
namespace IAPTool
{
    public enum Block_enum
    {
        enm_App,
        enm_Boot,
        enm_Linker
    }
}
