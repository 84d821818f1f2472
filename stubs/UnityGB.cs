// Stand-in for the UnityGB Game Boy emulator, which cannot be had here: it holds only the two
// statics that Display2D_3D reads, and the host (example/ or a test) fills them each frame.
namespace UnityGB
{
    public class Emulator
    {
        // The screen, 160 x 144, a uint a pixel, row by row; the low byte is the grey shade.
        public static uint[] pixels = new uint[160 * 144];

        // The highest sprite line of this frame; Display2D_3D clears it after each frame.
        public static int _High_Sprite_Y;
    }
}
