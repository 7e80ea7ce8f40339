/*
 * Shows a tappable baseball diamond whose occupied bases are held both as three bool bindable
 * properties and as one byte, Baserunners, equal to 1 plus a bitmask. Toggling a base recomputes
 * Baserunners. Setting Baserunners rewrites the three bools while a flag stops them from
 * recomputing it again. Tap handlers flip single bases. A size handler rebuilds the home plate
 * polygon to fit its container.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace BaseballStats.Maui.Controls {

    public partial class BaseballDiamondView : ContentView {
        /// <summary>
        /// True only while OnBaserunnersChanged writes the three base properties, so that
        /// UpdateBaserunners ignores the change events they raise.
        /// </summary>
        bool _suspendBaserunnersUpdates;

        public static readonly BindableProperty BasePathBrushProperty = BindableProperty.Create(
            nameof(BasePathBrush), typeof(Brush), typeof(BaseballDiamondView), null,
            BindingMode.OneWay);

        public static readonly BindableProperty FirstBaseSelectedProperty = BindableProperty.Create(
            nameof(FirstBaseSelected), typeof(bool), typeof(BaseballDiamondView), null,
            BindingMode.OneWay, propertyChanged: OnBaseChanged);

        public static readonly BindableProperty SecondBaseSelectedProperty = BindableProperty.Create(
            nameof(SecondBaseSelected), typeof(bool), typeof(BaseballDiamondView), null,
            BindingMode.OneWay, propertyChanged: OnBaseChanged);

        public static readonly BindableProperty ThirdBaseSelectedProperty = BindableProperty.Create(
            nameof(ThirdBaseSelected), typeof(bool), typeof(BaseballDiamondView), null,
            BindingMode.OneWay, propertyChanged: OnBaseChanged);

        /// <summary>
        /// Encoded as 1 + (first ? 1 : 0) + (second ? 2 : 0) + (third ? 4 : 0), so the range this
        /// view produces is 1 (empty) to 8 (loaded), and the default of 1 means no runners.
        /// </summary>
        public static readonly BindableProperty BaserunnersProperty = BindableProperty.Create(
            nameof(Baserunners), typeof(byte), typeof(BaseballDiamondView), (byte)1,
            BindingMode.OneWay, propertyChanged: OnBaserunnersChanged);

        public static readonly BindableProperty OnBrushProperty = BindableProperty.Create(
            nameof(OnBrush), typeof(Brush), typeof(BaseballDiamondView),
            new SolidColorBrush(Colors.Red), BindingMode.OneWay);

        public static readonly BindableProperty OffBrushProperty = BindableProperty.Create(
            nameof(OffBrush), typeof(Brush), typeof(BaseballDiamondView),
            new SolidColorBrush(Colors.Transparent), BindingMode.OneWay);

        public Brush BasePathBrush {
            get { return (Brush)GetValue(BasePathBrushProperty); }
            set { SetValue(BasePathBrushProperty, value); }
        }

        public bool FirstBaseSelected {
            get { return (bool)GetValue(FirstBaseSelectedProperty); }
            set { SetValue(FirstBaseSelectedProperty, value); }
        }

        public bool SecondBaseSelected {
            get { return (bool)GetValue(SecondBaseSelectedProperty); }
            set { SetValue(SecondBaseSelectedProperty, value); }
        }

        public bool ThirdBaseSelected {
            get { return (bool)GetValue(ThirdBaseSelectedProperty); }
            set { SetValue(ThirdBaseSelectedProperty, value); }
        }

        public byte Baserunners {
            get { return (byte)GetValue(BaserunnersProperty); }
            set { SetValue(BaserunnersProperty, value); }
        }

        public Brush OnBrush {
            get { return (Brush)GetValue(OnBrushProperty); }
            set { SetValue(OnBrushProperty, value); }
        }

        public Brush OffBrush {
            get { return (Brush)GetValue(OffBrushProperty); }
            set { SetValue(OffBrushProperty, value); }
        }


        public BaseballDiamondView() {
            InitializeComponent();
        }


        static void OnBaseChanged(BindableObject bindable, object oldValue, object newValue) {
            var view = (BaseballDiamondView)bindable;
            view.UpdateBaserunners();
        }

        void UpdateBaserunners() {
            if (_suspendBaserunnersUpdates) {
                return;
            }

            // Starts at 1, not 0, to match the offset that OnBaserunnersChanged subtracts. For
            // example, first and third give 1 + 1 + 4 = 6.
            byte baserunners = 1;
            if (FirstBaseSelected) {
                ++baserunners;
            }
            if (SecondBaseSelected) {
                baserunners += 2;
            }
            if (ThirdBaseSelected) {
                baserunners += 4;
            }

            // Setting this raises OnBaserunnersChanged, which writes back the same three bools.
            // Equal values raise no further base change events.
            Baserunners = baserunners;
        }

        static void OnBaserunnersChanged(BindableObject bindable, object oldValue, object newValue) {
            var view = (BaseballDiamondView)bindable;
            // Removes the offset before reading bits: 6 becomes 5 (binary 101), which turns first
            // and third on and second off. A value of 0 wraps to 255, which turns all three bases
            // on. Bits above 4 are ignored.
            byte baserunners = (byte)(view.Baserunners - 1);
            // Without the flag, setting FirstBaseSelected would recompute Baserunners from the old
            // second and third values and overwrite the value being applied.
            view._suspendBaserunnersUpdates = true;
            view.FirstBaseSelected  =  ((baserunners & 1) != 0);
            view.SecondBaseSelected = ((baserunners & 2) != 0);
            view.ThirdBaseSelected  = ((baserunners & 4) != 0);
            view._suspendBaserunnersUpdates = false;
        }

        /// <summary>
        /// Each tap flips one base. The change handler then recomputes Baserunners.
        /// </summary>
        void FirstBase_Tap(object sender, EventArgs e) {
            FirstBaseSelected = !FirstBaseSelected;
        }

        void SecondBase_Tap(object sender, EventArgs e) {
            SecondBaseSelected = !SecondBaseSelected;
        }

        void ThirdBase_Tap(object sender, EventArgs e) {
            ThirdBaseSelected = !ThirdBaseSelected;
        }

        void HomePlateContainer_SizeChanged(object sender, EventArgs e) {
            // Expects the sender to be a ContentView whose Content is a Polygon. Any other shape
            // throws an InvalidCastException at these casts.
            var homePlateContainer = (ContentView)sender;
            var homePlate = (Polygon)homePlateContainer.Content;
            double homeWidth = homePlateContainer.Width * 0.97;
            // Cleared first so that each resize replaces the outline instead of adding more points
            // to it.
            homePlate.Points.Clear();
            homePlate.Points.Add(new Point(0, 0));
            homePlate.Points.Add(new Point(homeWidth, 0));
            // Both side edges end at the same fraction of the container height, so the two sides
            // stay level.
            homePlate.Points.Add(new Point(homeWidth, 0.61727211 * homePlateContainer.Height));
            double homeHeight = homePlateContainer.Height * 0.97;
            // Bottom tip, centred on the full container width and at 97% of its height. Its x is
            // not scaled by 0.97 like the right edge.
            homePlate.Points.Add(new Point(homePlateContainer.Width / 2, homeHeight));
            homePlate.Points.Add(new Point(0, 0.61727211 * homePlateContainer.Height));
        }
    }
}
