// Stand-ins for two small UI plug-ins the game uses: ToJ's Mask, a renderer detail that clips
// children to a mask (nothing is drawn here, so applying it changes nothing), and the UI
// Extensions HorizontalScrollSnap, of which the game only sets the starting page.
namespace ToJ
{
    public class Mask : UnityEngine.Behaviour
    {
        public void ApplyMaskToChildren() { }
    }
}

namespace UnityEngine.UI.Extensions
{
    public class ScrollSnapBase : Behaviour
    {
        public int StartingScreen;
    }

    public class HorizontalScrollSnap : ScrollSnapBase { }
}
