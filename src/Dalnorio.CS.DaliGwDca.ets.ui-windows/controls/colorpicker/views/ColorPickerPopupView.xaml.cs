using Dratalix.CS.Controls.ColorPicker.Utilities;
using Dratalix.CS.Controls.ColorPicker.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Dratalix.CS.Controls.ColorPicker.Views
{
    public partial class ColorPickerPopupView : UserControl
    {
        private const string sPROPERTY_NAME_CURRENT_COLOR = "CurrentColor";
        private const string sEVENT_NAME_CURRENT_COLOR_CHANGED = "CurrentColorChanged";
        public const string sEXCEPTION_MESSAGE_NO_DATA_CONTEXT = "No data context";
        #region Static Fields...
        private static readonly Color clDEFAULT = Colors.White;
        private static readonly DependencyProperty CurrentColorProperty = DependencyProperty.Register("CurrentColor", typeof(Color), typeof(ColorPickerPopupView), new FrameworkPropertyMetadata(clDEFAULT, new PropertyChangedCallback(OnCurrentColorChanged)));
        #endregion
        #region facades

        /// <summary>
        /// method is called when wpf property color has changed
        /// </summary>
        private static void OnCurrentColorChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            ColorPickerPopupView control = o as ColorPickerPopupView;
            Color clNew = (Color)e.NewValue;
            RoutedPropertyChangedEventArgs<Color> args = new RoutedPropertyChangedEventArgs<Color>((Color)e.OldValue, clNew, ColorPickerPopupView.CurrentColorChangedEvent);
            control.OnValueChanged(args);
        }

        /// <summary>
        /// persist current selected color
        /// </summary>
        public Color CurrentColor
        {
            get
            {
                return (Color)GetValue(CurrentColorProperty);
            }
            private set
            {
                SetValue(CurrentColorProperty, value);
            }
        }

        #region events

        /// <summary>
        /// Event that occurs when the value has changed.
        /// </summary>
        private static readonly RoutedEvent CurrentColorChangedEvent = EventManager.RegisterRoutedEvent(sEVENT_NAME_CURRENT_COLOR_CHANGED, RoutingStrategy.Direct, typeof(RoutedPropertyChangedEventHandler<Color>), typeof(ColorPickerPopupView));

        /// <summary>
        /// Event that occurs when the value has changed.
        /// </summary>
        public event RoutedPropertyChangedEventHandler<Color> CurrentColorChanged
        {
            add { AddHandler(CurrentColorChangedEvent, value); }
            remove { RemoveHandler(CurrentColorChangedEvent, value); }
        }

        /// <summary>
        /// OnValueChanged raise event
        /// this method ensure that events are not changed for sub-classes
        /// </summary>
        /// <param name="_args"></param>
        protected virtual void OnValueChanged(RoutedPropertyChangedEventArgs<Color> _args)
        {
            RaiseEvent(_args);
        }
        #endregion
        #endregion

        #region members
        private Point m_ptMousePosColorPicker;
        private Point m_ptMousePosBaseColorSelector;
        private Point m_ptPickerStylusCenter;
        private Point m_ptSelectorStylusCenter;
        private bool m_fIgnoreUpdateOfStylusPositions = false;

        private bool m_fIgnoreUpdateOfSliderPanelRed = false;
        private bool m_fIgnoreUpdateOfSliderPanelGreen = false;
        private bool m_fIgnoreUpdateOfSliderPanelBlue = false;
        private bool m_fIgnoreUpdateOfSliderPanelHue = false;
        private bool m_fIgnoreUpdateOfSliderPanelSaturation = false;
        private bool m_fIgnoreUpdateOfSliderPanelValue = false;
        #endregion

        /// <summary>
        /// constructor
        /// </summary>
        public ColorPickerPopupView()
        {
            InitializeComponent();

            this.InitViewModel();

            this.m_ptPickerStylusCenter = new Point(_PickerStylus.Width / 2, _PickerStylus.Height / 2);
            this.m_ptSelectorStylusCenter = new Point(_SelectorStylus.Width / 2, _SelectorStylus.Height / 2);

            this.m_ptMousePosColorPicker = new Point(0, 0);
            this.m_ptMousePosBaseColorSelector = new Point(0, 0);

            this.m_fIgnoreUpdateOfStylusPositions = false;
            this.m_fIgnoreUpdateOfSliderPanelRed = false;
            this.m_fIgnoreUpdateOfSliderPanelGreen = false;
            this.m_fIgnoreUpdateOfSliderPanelBlue = false;
            this.m_fIgnoreUpdateOfSliderPanelHue = false;
            this.m_fIgnoreUpdateOfSliderPanelSaturation = false;
            this.m_fIgnoreUpdateOfSliderPanelValue = false;

            this.DrawBaseColorSelectorGradient();
        }


        /// <summary>
        /// get DataContext of the grid
        /// </summary>
        /// <returns>data context</returns>
        private object GetDataContext()
        {
            return this.grid.DataContext;
        }

        /// <summary>
        /// get DataContext as ViewModel
        /// </summary>
        /// <returns>view model</returns>
        private ColorPickerPopupViewModel GetViewModel()
        {
            ColorPickerPopupViewModel vm = this.GetDataContext() as ColorPickerPopupViewModel;
            if (vm == null)
            {
                throw new InvalidOperationException(sEXCEPTION_MESSAGE_NO_DATA_CONTEXT);
            }
            return vm;
        }

        /// <summary>
        /// Init the view model with needed information
        /// i.e. the view model needs a reference to the single sliders
        /// </summary>
        public void InitViewModel()
        {
            ColorPickerPopupViewModel vm = this.GetViewModel();
            vm.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.OnPropertyChanged);
            ColorPickerSliderPanelViewModel svmRed = this.spnlColorR.GetViewModel();
            ColorPickerSliderPanelViewModel svmGreen = this.spnlColorG.GetViewModel();
            ColorPickerSliderPanelViewModel svmBlue = this.spnlColorB.GetViewModel();
            ColorPickerSliderPanelViewModel svmHue = this.spnlColorH.GetViewModel();
            ColorPickerSliderPanelViewModel svmSaturation = this.spnlColorS.GetViewModel();
            ColorPickerSliderPanelViewModel svmValue = this.spnlColorV.GetViewModel();
            vm.InitSliderPanels(svmRed, svmGreen, svmBlue, svmHue, svmSaturation, svmValue);
        }

        /// <summary>
        /// update all controls of the control to provided color
        /// </summary>
        /// <param name="_cl"></param>
        public void InitColor(Color _cl)
        {
            // set initial color in view model
            this.GetViewModel().SetInitialColor(_cl);
            this.InitControls(_cl);
        }

        /// <summary>
        /// update controls visible according to currently selected color
        /// </summary>
        private void InitControls(Color _cl)
        {
            // update color slider
            this.InitColorSlider(_cl);

            // update hsv controls
            this.InitHsvControls(_cl);
        }

        /// <summary>
        /// init color slider rgb
        /// </summary>
        /// <param name="_cl">new color</param>
        private void InitColorSlider(Color _cl)
        {
            // update sliders
            ColorPickerPopupViewModel vm = this.GetViewModel();
            vm.UpdateColorSliderRed(_cl.R);
            vm.UpdateColorSliderGreen(_cl.G);
            vm.UpdateColorSliderBlue(_cl.B);
        }

        /// <summary>
        /// init all controls depending on the provided color
        /// </summary>
        /// <param name="_cl">new color</param>
        private void InitHsvControls(Color _cl)
        {
            ColorPickerPopupViewModel vm = this.GetViewModel();

            HsvColor hsv = ColorUtil.ColorToHsv(_cl);

            // calculate positions of calculated hsv and 
            // update colorshader stylus to matching position
            this.UpdateColorPickerStylusPosition(hsv);

            // update base color shader stylus position
            this.UpdateBaseColorSelectorStylusPositionFromHue(hsv.H);

            // update sliders
            this.InitHsvSlider(hsv);
        }

        /// <summary>
        /// init color slider hsv
        /// </summary>
        /// <param name="_hsv">new color</param>
        private void InitHsvSlider(HsvColor _hsv)
        {
            ColorPickerPopupViewModel vm = this.GetViewModel();
            vm.UpdateHsvSliderHue(_hsv.H);
            vm.UpdateHsvSliderSaturation(_hsv.S);
            vm.UpdateHsvSliderValue(_hsv.V);
        }

        /// <summary>
        /// check the values of _ptMousePos. if value is greater than element position.
        /// then reset to max value (height / width)
        /// if value is smaller than 0, reset to 0
        /// </summary>
        /// <param name="_element"></param>
        /// <param name="_ptMousePos"></param>
        private Point CheckAndCorrectPosition(FrameworkElement _element, Point _ptMousePos)
        {
            Point ptResult = _ptMousePos;
            if (ptResult.X < 0)
            {
                ptResult.X = 0;
            }
            if (ptResult.X > this.GetElementWidth(_element))
            {
                ptResult.X = this.GetElementWidth(_element);
            }
            if (ptResult.Y < 0)
            {
                ptResult.Y = 0;
            }
            if (ptResult.Y > this.GetElementHeight(_element))
            {
                ptResult.Y = this.GetElementHeight(_element);
            }
            return ptResult;
        }

        /// <summary>
        /// draw selector gradient
        /// </summary>
        private void DrawBaseColorSelectorGradient()
        {
            Canvas can = _colorSelectorCanvasBackground;

            can.Children.Clear();

            double width = can.Width;
            double height = can.Height / 360;
            double top = 0;

            for (double i = 0; i < 360; i++)
            {
                Color cl = ColorUtil.HsvToColor(i, 1, 1);
                System.Windows.Shapes.Line newLine = new System.Windows.Shapes.Line();
                newLine.Stroke = new SolidColorBrush(cl);
                newLine.X1 = 0;
                newLine.X2 = width;
                newLine.Y1 = top;
                newLine.Y2 = top + height;
                newLine.StrokeThickness = height;
                can.Children.Add(newLine);
                top += height;
            }
        }

        /// <summary>
        /// get height of element
        /// </summary>
        /// <param name="_element">element</param>
        private double GetElementHeight(FrameworkElement _element)
        {
            double dResult = _element.Height;
            if (double.IsNaN(dResult))
            {
                dResult = _element.ActualHeight;
            }
            return dResult;
        }

        /// <summary>
        /// get width of element
        /// </summary>
        /// <param name="_element">element</param>
        private double GetElementWidth(FrameworkElement _element)
        {
            double dResult = _element.Width;
            if (double.IsNaN(dResult))
            {
                dResult = _element.ActualWidth;
            }
            return dResult;
        }

        private bool IgnoreUpdateSliderPanelsHsv()
        {
            return (this.m_fIgnoreUpdateOfSliderPanelHue || this.m_fIgnoreUpdateOfSliderPanelSaturation 
                 || this.m_fIgnoreUpdateOfSliderPanelValue);
        }

        private bool IgnoreUpdateSliderPanelsRgb()
        {
            return (this.m_fIgnoreUpdateOfSliderPanelRed || this.m_fIgnoreUpdateOfSliderPanelGreen 
                 || this.m_fIgnoreUpdateOfSliderPanelBlue);
        }

        /// <summary>
        /// react on property changes of the view model (current color or current hsv value)
        /// and update all depending gui elements 
        /// </summary>
        private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            string sPropertyName = e.PropertyName;
            if (sPropertyName == sPROPERTY_NAME_CURRENT_COLOR)
            {
                this.RefreshCurrentColorDependendProperties();
            }
            else if (sPropertyName == "CurrentHsv")
            {
                this.RefreshCurrentHsvDependendProperties();
            }
        }

        /// <summary>
        /// update all gui elements which depend on the selected color
        /// </summary>
        private void RefreshCurrentColorDependendProperties()
        {
            Color clNew = this.GetViewModel().CurrentColor;

            // update color value which is visibile to user
            this.SetCurrentColor(clNew);

            // update rgb slider
            if (!this.IgnoreUpdateSliderPanelsRgb())
            {
                this.UpdateColorSliderRgb(clNew);
            }

            // update hsv controls
            if (this.IgnoreUpdateSliderPanelsRgb())
            {
                HsvColor hsvNew = ColorUtil.ColorToHsv(clNew);
                this.RefreshHsvDependendProperties(hsvNew);
            }
        }

        /// <summary>
        /// update all stylus and sliders according to new hsv position
        /// </summary>
        private void RefreshCurrentHsvDependendProperties()
        {
            HsvColor hsvNew = this.GetViewModel().CurrentHsv;
            this.RefreshHsvDependendProperties(hsvNew);
        }

        /// <summary>
        /// refresh hsv depending values
        /// </summary>
        /// <param name="_hsv">new hsv value</param>
        private void RefreshHsvDependendProperties(HsvColor _hsv)
        {
            // update stylus positions
            if (!this.m_fIgnoreUpdateOfStylusPositions)
            {
                this.UpdateColorPickerStylusPosition(_hsv);
                this.UpdateBaseColorSelectorStylusPositionFromHue(_hsv.H);
            }
            
            // update hsv color slider panels                
            if (!this.IgnoreUpdateSliderPanelsHsv())
            {
                this.UpdateColorSliderHsv(_hsv);
            }

            // update rgb color slider panels (update all in any case as each hsv color modification
            // affects each rgb value)
            if (!this.IgnoreUpdateSliderPanelsRgb())
            {
                Color clNew = ColorUtil.HsvToColor(_hsv);
                this.UpdateColorSliderRgb(clNew);
            }
        }

        /// <summary>
        /// Sets currently selected color
        /// </summary>
        private void SetCurrentColor(Color _clCurrent)
        {
            this.CurrentColor = _clCurrent;
        }

        /// <summary>
        /// Sets currently selected hsv value
        /// </summary>
        private void SetCurrentHsv(HsvColor _hsv)
        {
            this.GetViewModel().CurrentHsv = _hsv;
        }

        #region UpdatePickerMethods
        /// <summary>
        /// Sets the position of the picker stylus
        /// </summary>
        private void SetPositionOfPickerStylus(Point _ptMousePos)
        {
            this._PickerStylus.Margin = new Thickness(_ptMousePos.X - this.m_ptPickerStylusCenter.X, _ptMousePos.Y - this.m_ptPickerStylusCenter.Y, 0, 0);
        }

        /// <summary>
        /// Sets the position of the base color selector stylus
        /// </summary>
        private void SetPositionOfSelectorStylus(Point _ptMousePos)
        {
            this._SelectorStylus.Margin = new Thickness(0, _ptMousePos.Y - this.m_ptSelectorStylusCenter.Y, 0, 0);
        }
        #endregion

        #region ...Slider methods
        /// <summary>
        /// update hsv color slider hue, saturation, value
        /// </summary>
        /// <param name="_hsv">new hsv value</param>
        private void UpdateColorSliderHsv(HsvColor _hsv)
        {
            ColorPickerPopupViewModel vm = this.GetViewModel();
            vm.UpdateHsvSliderHue(_hsv.H);
            vm.UpdateHsvSliderSaturation(_hsv.S);
            vm.UpdateHsvSliderValue(_hsv.V);
        }
        
        /// <summary>
        /// update rgb color slider red, green, blue
        /// </summary>
        /// <param name="_cl">new rgb value</param>
        private void UpdateColorSliderRgb(Color _cl)
        {
            ColorPickerPopupViewModel vm = this.GetViewModel();
            vm.UpdateColorSliderRed(_cl.R);
            vm.UpdateColorSliderGreen(_cl.G);
            vm.UpdateColorSliderBlue(_cl.B);
        }
        #endregion

        #region ColorPickerStylusEvents
        private FrameworkElement GetColorPicker()
        {
            return this._ColorPickerCanvas;
        }

        private void _ColorPickerCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                Point ptMousePos = e.GetPosition(this.GetColorPicker());
                if (ptMousePos != this.m_ptMousePosColorPicker)
                {
                    this.UpdateColorPickerStylusPositionAndCalculateColor(ptMousePos, true);
                }
            }
        }

        private void _ColorPickerCanvas_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.m_fIgnoreUpdateOfStylusPositions = true;
            this.GetColorPicker().CaptureMouse();
            e.Handled = true;
        }

        private void _ColorPickerCanvas_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Point ptMousePos = e.GetPosition(this.GetColorPicker());
            if (ptMousePos != this.m_ptMousePosColorPicker)
            {
                this.UpdateColorPickerStylusPositionAndCalculateColor(ptMousePos, true);
            }

            this.GetColorPicker().ReleaseMouseCapture();
            this.m_fIgnoreUpdateOfStylusPositions = false;
        }

        /// <summary>
        /// Updates the stylus position of the color picker
        /// </summary>
        private void UpdateColorPickerStylusPositionAndCalculateColor(Point _ptMousePos, bool _fCalculateColor)
        {
            _ptMousePos = this.CheckAndCorrectPosition(this.GetColorPicker(), _ptMousePos);
            this.m_ptMousePosColorPicker = _ptMousePos;
            this.SetPositionOfPickerStylus(_ptMousePos);
            if (_fCalculateColor)
            {
                // calculate the new color value
                this.CalculateColor(_ptMousePos);
            }
        }

        /// <summary>
        /// Updates the stylus position of the color picker using SV values ("positioned saturation, value")
        /// </summary>
        private void UpdateColorPickerStylusPosition(double _dSaturation, double _dValue)
        {
            Point ptSV = new Point(_dSaturation, 1.0 - _dValue);
            Point ptSvPos = this.ConvertColorPickerSvToMousePositon(ptSV);
            this.UpdateColorPickerStylusPositionAndCalculateColor(ptSvPos, false);
        }

        /// <summary>
        /// Updates the stylus position of the color picker using hsv values
        /// </summary>
        private void UpdateColorPickerStylusPosition(HsvColor _hsv)
        {
            this.UpdateColorPickerStylusPosition(_hsv.S, _hsv.V);
        }

        /// <summary>
        /// calculate current color from mouse position and set new hsv value
        /// (which updates the viewmodel)
        /// </summary>
        private void CalculateColor(Point _ptMousePos)
        {
            Point ptCal = this.ConvertColorPickerMouseToSvPositon(_ptMousePos);
            HsvColor hsvNew = new HsvColor();
            hsvNew.H = this.GetViewModel().CurrentHsv.H;
            hsvNew.S = ptCal.X;
            hsvNew.V = (1.0 - ptCal.Y);
            this.SetCurrentHsv(hsvNew);
        }

        /// <summary>
        /// convert mouse position of custom control into a position where left top position is the origin.
        /// left and top is max 1, right and bottom is min 0
        /// </summary>
        /// <param name="_ptMousePos">mouse position</param>
        private Point ConvertColorPickerMouseToSvPositon(Point _ptMousePos)
        {
            Point ptResult = new Point();
            FrameworkElement ucEle = this.GetColorPicker();
            ptResult.X = (_ptMousePos.X / ucEle.Width);
            ptResult.Y = (_ptMousePos.Y / ucEle.Height);
            return ptResult;
        }

        /// <summary>
        /// convert calculated SV position (1.0 / 1.0) into real mouse position
        /// </summary>
        /// <param name="_ptSvPos">SV position</param>
        private Point ConvertColorPickerSvToMousePositon(Point _ptSvPos)
        {
            Point ptResult = new Point();
            FrameworkElement ucEle = this.GetColorPicker();
            ptResult.X = _ptSvPos.X * ucEle.Width;
            ptResult.Y = _ptSvPos.Y * ucEle.Height;
            return ptResult;
        }
        #endregion

        #region SelectorStylusEvents
        private FrameworkElement GetBaseColorSelector()
        {
            return this._colorSelectorCanvas;
        }

        private void _ColorSelectorUnit_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                Point ptMousePos = e.GetPosition(this.GetBaseColorSelector());
                if (ptMousePos != this.m_ptMousePosBaseColorSelector)
                {
                    this.UpdateBaseColorSelectorStylusPosition(ptMousePos);
                    // update base cololr with new mouse position
                    this.UpdateBaseColorFromMousePosition(ptMousePos);

                    // update current hsv color with new mouse position
                    this.UpdateHsvFromMousePosition(ptMousePos);

                    // update color picker stylus position and calculate new color
                    this.UpdateColorPickerStylusPositionAndCalculateColor(this.m_ptMousePosColorPicker, true);
                }
            }
        }

        private void _ColorSelectorUnit_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.m_fIgnoreUpdateOfStylusPositions = true;
            this.GetBaseColorSelector().CaptureMouse();
        }

        private void _ColorSelectorUnit_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Point ptMousePos = e.GetPosition(this.GetBaseColorSelector());
            if (ptMousePos != this.m_ptMousePosBaseColorSelector)
            {
                this.UpdateBaseColorSelectorStylusPosition(ptMousePos);
                this.UpdateBaseColorFromMousePosition(ptMousePos);
                this.UpdateHsvFromMousePosition(ptMousePos);
                // update color picker stylus position and calculate new color
                this.UpdateColorPickerStylusPositionAndCalculateColor(this.m_ptMousePosColorPicker, true);
            }
            this.GetBaseColorSelector().ReleaseMouseCapture();
            this.m_fIgnoreUpdateOfStylusPositions = false;
        }

        /// <summary>
        /// get base color for color picker
        /// </summary>
        /// <param name="_ptMousePos">mouse position</param>
        private Color GetBaseColor(Point _ptMousePos)
        {
            Color clNew = ColorUtil.HsvToColor(this.GetHueFromMousePosition(_ptMousePos), 1.0, 1.0);
            return clNew;
        }

        private void SetCurrentHue(double _dHue)
        {
            HsvColor hsvNew = new HsvColor();
            HsvColor hsvCurrent = this.GetViewModel().CurrentHsv;
            hsvNew.H = _dHue;
            hsvNew.S = hsvCurrent.S;
            hsvNew.V = hsvCurrent.V;
            this.SetCurrentHsv(hsvNew);
        }

        #region mousePos/Color conversion
        /// <summary>
        /// calculate hue from mouse position
        /// </summary>
        /// <param name="_ptMousePos">mouse position</param>
        private double GetHueFromMousePosition(Point _ptMousePos)
        {
            FrameworkElement ele = this.GetBaseColorSelector();
            _ptMousePos = this.CheckAndCorrectPosition(ele, _ptMousePos);
            double dHeight = this.GetElementHeight(ele);
            if (dHeight <= 0)
            {
                return 0;
            }
            return (_ptMousePos.Y * 360 / dHeight);
        }

        /// <summary>
        /// get mouse position from hue
        /// </summary>
        /// <param name="_dHue">new hue value</param>
        private Point GetMousePositionFromHue(double _dHue)
        {
            FrameworkElement ele = this.GetBaseColorSelector();
            double dHeight = this.GetElementHeight(ele);
            Point ptMousePos = new Point();
            ptMousePos.X = 0;
            ptMousePos.Y = (_dHue * dHeight / 360);
            return ptMousePos;
        }
        #endregion

        private void SetBaseColor(Color _clBase)
        {
            this.GetViewModel().ShadingBaseColorBrush = new SolidColorBrush(_clBase);
        }

        /// <summary>
        /// update position of stylus
        /// </summary>
        /// <param name="_ptMousePos">mouse position</param>
        private void UpdateBaseColorSelectorStylusPosition(Point _ptMousePos)
        {
            FrameworkElement ele = this.GetBaseColorSelector();
            _ptMousePos = this.CheckAndCorrectPosition(ele, _ptMousePos);
            this.m_ptMousePosBaseColorSelector = _ptMousePos;
            this.SetPositionOfSelectorStylus(_ptMousePos);
        }

        /// <summary>
        /// update base color for color picker
        /// </summary>
        /// <param name="_ptMousePos">mouse position</param>
        private void UpdateBaseColorFromMousePosition(Point _ptMousePos)
        {
            Color clNew = this.GetBaseColor(_ptMousePos);
            this.SetBaseColor(clNew);
        }

        /// <summary>
        /// update current hsv position from mouse position
        /// </summary>
        /// <param name="_ptMousePos">mouse position</param>
        private void UpdateHsvFromMousePosition(Point _ptMousePos)
        {
            double dHue = this.GetHueFromMousePosition(_ptMousePos);
            this.SetCurrentHue(dHue);
        }

        /// <summary>
        /// update base color and stylus position (for a new hue value)
        /// </summary>
        /// <param name="_dHue">new hue value</param>
        private void UpdateBaseColorSelectorStylusPositionFromHue(double _dHue)
        {
            Point ptMousePos = this.GetMousePositionFromHue(_dHue);
            this.UpdateBaseColorSelectorStylusPosition(ptMousePos);
            this.UpdateBaseColorFromMousePosition(ptMousePos);
        }
        #endregion


        #region SliderPanelEvents
        private void _SpnlColorB_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.m_fIgnoreUpdateOfSliderPanelBlue = true;
        }

        private void _SpnlColorB_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.m_fIgnoreUpdateOfSliderPanelBlue = false;
        }

        private void _SpnlColorG_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.m_fIgnoreUpdateOfSliderPanelGreen = true;
        }

        private void _SpnlColorG_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.m_fIgnoreUpdateOfSliderPanelGreen = false;
        }

        private void _SpnlColorR_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.m_fIgnoreUpdateOfSliderPanelRed = true;
        }

        private void _SpnlColorR_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.m_fIgnoreUpdateOfSliderPanelRed = false;
        }

        private void _SpnlColorH_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.m_fIgnoreUpdateOfSliderPanelHue = true;
        }

        private void _SpnlColorH_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.m_fIgnoreUpdateOfSliderPanelHue = false;
        }

        private void _SpnlColorS_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.m_fIgnoreUpdateOfSliderPanelSaturation = true;
        }

        private void _SpnlColorS_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.m_fIgnoreUpdateOfSliderPanelSaturation = false;
        }

        private void _SpnlColorV_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.m_fIgnoreUpdateOfSliderPanelValue = true;
        }

        private void _SpnlColorV_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.m_fIgnoreUpdateOfSliderPanelValue = false;
        }
        #endregion
    }
}
