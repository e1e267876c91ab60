/*
 * Lists nine page transition animation kinds; Fade is the zero default.
 */
using System.Windows;
using System.Windows.Media.Animation;

namespace WpfPageTransitions
{
	public enum PageTransitionKind
	{
		Fade,
		Slide,
		SlideAndFade,
		Grow,
		GrowAndFade,
		Flip,
		FlipAndFade,
		Spin,
		SpinAndFade
	}
}
