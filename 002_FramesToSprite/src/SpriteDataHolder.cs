/*
 * Holds one sprite frame's name, file path, X and Y frame counts, width and height as settable
 * properties.
 */
namespace FramesToSprite
{
    // one frame of the sprites list
    public class SpriteDataHolder
    {
        public string SpriteName { get; set; }
        public string Path { get; set; }
        public int XFrames { get; set; }
        public int YFrames { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
    }
}
