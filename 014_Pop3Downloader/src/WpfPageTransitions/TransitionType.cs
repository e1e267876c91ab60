/*
 * Names nine transition styles with fixed integer values, running from 0 for Fade to 8 for
 * SpinAndFade.
 */
namespace WpfPageTransitions {
    
    
    public enum TransitionType {
        
        Fade = 0,
        
        Slide = 1,
        
        SlideAndFade = 2,
        
        Grow = 3,
        
        GrowAndFade = 4,
        
        Flip = 5,
        
        FlipAndFade = 6,
        
        Spin = 7,
        
        SpinAndFade = 8,
    }
}
