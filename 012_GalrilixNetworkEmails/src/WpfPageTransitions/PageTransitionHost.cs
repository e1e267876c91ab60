using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace WpfPageTransitions
{
	/// <summary>
	/// Shows one page (a UserControl) at a time; ShowPage moves the current page out and the new one in
	/// with the animation that TransitionType names.
	/// </summary>
	public class PageTransitionHost : UserControl
	{
		public static readonly DependencyProperty TransitionTypeProperty = DependencyProperty.Register(
			"TransitionType", typeof(PageTransitionKind), typeof(PageTransitionHost), new PropertyMetadata(PageTransitionKind.Fade));

		public PageTransitionKind TransitionType
		{
			get { return (PageTransitionKind)GetValue(TransitionTypeProperty); }
			set { SetValue(TransitionTypeProperty, value); }
		}

		static readonly Duration half = new Duration(TimeSpan.FromMilliseconds(200));

		public void ShowPage(UserControl page)
		{
			UserControl old = Content as UserControl;
			if (old == null || old == page) { Content = page; Animate(page, true, null); return; }
			Animate(old, false, () => { Content = page; Animate(page, true, null); });
		}

		/// <summary>Runs the transition on the page, into view (show) or out of it, then calls done.</summary>
		private void Animate(UserControl page, bool show, Action done)
		{
			var opacity = new DoubleAnimation(show ? 0 : 1, show ? 1 : 0, half);
			var kind = TransitionType;
			bool fades = kind == PageTransitionKind.Fade || kind.ToString().EndsWith("Fade");
			page.RenderTransformOrigin = new Point(0.5, 0.5);
			switch (kind)
			{
				case PageTransitionKind.Slide:
				case PageTransitionKind.SlideAndFade:
					var move = new TranslateTransform();
					page.RenderTransform = move;
					move.BeginAnimation(TranslateTransform.XProperty, new DoubleAnimation(show ? ActualWidth : 0, show ? 0 : -ActualWidth, half));
					break;
				case PageTransitionKind.Grow:
				case PageTransitionKind.GrowAndFade:
				case PageTransitionKind.Flip:
				case PageTransitionKind.FlipAndFade:
					var scale = new ScaleTransform();
					page.RenderTransform = scale;
					var grow = new DoubleAnimation(show ? 0 : 1, show ? 1 : 0, half);
					scale.BeginAnimation(ScaleTransform.ScaleXProperty, grow);
					if (kind == PageTransitionKind.Grow || kind == PageTransitionKind.GrowAndFade)
						scale.BeginAnimation(ScaleTransform.ScaleYProperty, grow);
					break;
				case PageTransitionKind.Spin:
				case PageTransitionKind.SpinAndFade:
					var turn = new RotateTransform();
					page.RenderTransform = turn;
					turn.BeginAnimation(RotateTransform.AngleProperty, new DoubleAnimation(show ? -180 : 0, show ? 0 : 180, half));
					break;
			}
			if (!fades) opacity = new DoubleAnimation(1, 1, half);
			if (done != null) opacity.Completed += (s, e) => done();
			page.BeginAnimation(OpacityProperty, opacity);
		}
	}
}
