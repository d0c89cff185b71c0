/*
 * Binds ribbon controls to AutoCAD through WPF: a value holder whose indexers test its value
 * against text, and value converters that turn ribbon edits into hatch-edit command strings, drop
 * locked-layer objects from the selection, and map hatch pattern names and gradient values to and
 * from display text. BindingSource keeps its value in a dependency property. Each change of that
 * property fires ValueChanged and then PropertyChanged for Value, ExactValue and the four checker
 * names, so bindings through those paths read again. OptimizeBaseConverter can hold back
 * ConvertBack with a 250 ms timer and later replay the last value through Apply.
 * HatchPatternNameToCommandConverter uses that path to queue its command. Several ConvertBack
 * methods act and then return DependencyProperty.UnsetValue, so the source is not written.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using Am = Autodesk.AutoCAD.Internal.Windows;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.Runtime;
using System.ComponentModel;
using System.Windows.Controls;
using Autodesk.AutoCADM.Ribbon;
using Autodesk.AutoCAD.Windows.Data.Selection;
using Autodesk.AutoCAD.Windows.Data;
using System.Windows.Forms;
using System.Globalization;

namespace Autodesk.AutoCADM.Ribbon
{
    /// <summary>
    /// Compares the Value of a wrapped IValue with a string, ignoring case under the current
    /// culture. Subclasses expose the test through string indexers, which binding paths can
    /// address.
    /// </summary>
    class VerifyBase
    {
        /// <summary>
        /// The value under test, and also what VerifySource hands back on a match, so a caller gets
        /// the IValue itself rather than a bool.
        /// </summary>
        IValue mSource;
        bool mVerifyNot;


        protected VerifyBase(IValue iv, bool bVerifyNot)
        {
            mSource = iv;
            mVerifyNot = bVerifyNot;  // 如果为true，那么判断时，判断真值时，会判断为假
        }

        /// <summary>
        /// Returns mSource when the test holds after the optional inversion, and null otherwise.
        /// Example: Value "SOLID" and str "solid" give mSource when mVerifyNot is false, and null
        /// when it is true.
        /// </summary>
        protected object VerifySource(string str)
        {
            bool bValue = VerifyValue(str);
            if (mVerifyNot)
            {
                bValue = !bValue;
            }

            if (bValue)
            {
                return mSource;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// A null Value matches only the text "null", in any case. A string Value is compared
        /// directly, and any other value through its ToString. Example: an int 3 matches "3". A
        /// bool true matches "true" because ToString gives "True" and case is ignored.
        /// </summary>
        protected bool VerifyValue(string str)
        {
            if (mSource.Value == null)
            {
                return str.Equals("null", StringComparison.CurrentCultureIgnoreCase);
            }
            if (mSource.Value is string)
            {
                return str.Equals(mSource.Value as string, StringComparison.CurrentCultureIgnoreCase);
            }
            return str.Equals(mSource.Value.ToString() , StringComparison.CurrentCultureIgnoreCase);
        }
    }

    /// <summary>
    /// The indexer yields the source object when the condition holds and null when it does not.
    /// </summary>
    class VerifyChecker : VerifyBase
    {
        public VerifyChecker(IValue iv, bool bVerifyNot) : base(iv, bVerifyNot)
        {
        }

        public object this[string str]
        {
            get
            {
                return VerifySource(str);
            }
        }
    }

    /// <summary>
    /// The same test reduced to a bool: true exactly when VerifySource would return the source.
    /// </summary>
    class EqualityChecker : VerifyBase
    {
        public EqualityChecker(IValue iv, bool bVerifyNot) : base(iv, bVerifyNot)
        {
        }

        public bool this[string str]
        {
            get
            {
                return VerifySource(str) != null ;
            }
        }
    }

    /// <summary>
    /// The ContentProperty attribute makes element content in XAML set BindingValue. The class is a
    /// dependency object so the value can be a binding target, and it exposes that value again
    /// through IValue, the lazily built checkers and an ExactValue property descriptor.
    /// </summary>
    [System.Windows.Markup.ContentProperty("BindingValue")]
    class BindingSource : System.Windows.DependencyObject, IValue, ICustomTypeDescriptor, INotifyPropertyChanged
    {

        /// <summary>
        /// Registering the change callback means every change of the value, whether it comes from a
        /// binding or from code, reaches ValuePropertyChanged.
        /// </summary>
        public static readonly DependencyProperty BindingValueProperty =
            DependencyProperty.Register("BindingValue",
                                        typeof(object), typeof(BindingSource), new FrameworkPropertyMetadata(
                                            new PropertyChangedCallback(ValuePropertyChangedCallback)));


        private static void ValuePropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            BindingSource src = d as BindingSource;            
            if (src != null)
            {
                src.ValuePropertyChanged(e);
            }
        }

        public object BindingValue
        {
            get
            {
                return GetValue(BindingValueProperty);
            }
            set
            {
                SetValue(BindingValueProperty, value);
            }
        }

        /// <summary>
        /// Each checker wraps this instance and is created on first read. A checker object never
        /// changes, so raising PropertyChanged for its name is what makes bindings through its
        /// indexer read again.
        /// </summary>
        VerifyChecker mSelfValidFor;
        VerifyChecker mSelfValidForNot;
        EqualityChecker mEqualTo;
        EqualityChecker mNotEqualTo;

        /// <summary>
        /// Reads and writes go through the dependency property, so a write through IValue also
        /// fires the change notifications.
        /// </summary>
        public object Value 
        { 
            get
            {
                return BindingValue;
            }
            set
            {
                BindingValue = value;
            }
        }

        /// <summary>
        /// SelfValidFor[x] gives this source when Value matches x. SelfValidForNot[x] gives it when
        /// Value does not match.
        /// </summary>
        public VerifyChecker SelfValidFor
        {
            get
            {
                if (mSelfValidFor == null)
                {
                    mSelfValidFor = new VerifyChecker(this, false);
                }
                return mSelfValidFor;
            }
        }

        public VerifyChecker SelfValidForNot
        {
            get
            {
                if (mSelfValidForNot == null)
                {
                    mSelfValidForNot = new VerifyChecker(this, true);
                }
                return mSelfValidForNot;
            }
        }


        /// <summary>
        /// EqualTo[x] is true when Value matches x, and NotEqualTo[x] is its negation. For a null
        /// Value, only "null" counts as a match.
        /// </summary>
        public EqualityChecker EqualTo
        {
            get
            {
                if (mEqualTo == null)
                {
                    mEqualTo = new EqualityChecker(this, false);
                }
                return mEqualTo;
            }
        }

        public EqualityChecker NotEqualTo
        {
            get
            {
                if (mNotEqualTo == null)
                {
                    mNotEqualTo = new EqualityChecker(this, true);
                }
                return mNotEqualTo;
            }
        }

        #region INotifyPropertyChanged 成员

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Carries the old and new values from the dependency property change, and is raised before
        /// any PropertyChanged notification.
        /// </summary>
        public event DependencyPropertyChangedEventHandler ValueChanged;

        void OnNormalPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Outside preview recording, raises ValueChanged first and then PropertyChanged for every
        /// path that derives from the one stored value.
        /// </summary>
        private void ValuePropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // 没必要再响应预览
            if ( LivePreview.IsPreviewRecording() ) 
            {
                return;
            }

            if (ValueChanged != null)
            {
                ValueChanged(this, e);
            }

            OnNormalPropertyChanged("Value");
            OnNormalPropertyChanged("ExactValue");

            OnNormalPropertyChanged("EqualTo");
            OnNormalPropertyChanged("NotEqualTo");
            OnNormalPropertyChanged("SelfValidFor");
            OnNormalPropertyChanged("SelfValidForNot");
        }

        #endregion

        #region ICustomTypeDescriptor 成员

        /// <summary>
        /// On the ICustomTypeDescriptor side only the two GetProperties overloads answer. Every
        /// other member throws NotSupportedException, so the descriptor serves property lookup
        /// alone.
        /// </summary>
        object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
        {
            throw new NotSupportedException();
        }

        AttributeCollection ICustomTypeDescriptor.GetAttributes()
        {
            throw new NotSupportedException();
        }

        string ICustomTypeDescriptor.GetClassName()
        {
            throw new NotSupportedException();
        }

        string ICustomTypeDescriptor.GetComponentName()
        {
            throw new NotSupportedException();
        }

        TypeConverter ICustomTypeDescriptor.GetConverter()
        {
            throw new NotSupportedException();
        }

        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
        {
            throw new NotSupportedException();
        }

        PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
        {
            throw new NotSupportedException();
        }

        object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
        {
            throw new NotSupportedException();
        }

        EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
        {
            throw new NotSupportedException();
        }

        EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Both overloads ignore any attribute filter and return the same cached collection.
        /// </summary>
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
        {
            return this.Properties;
        }

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
        {
            return this.Properties;
        }

        /// <summary>
        /// Created once per instance, so an ExactValue descriptor that Find adds stays available to
        /// later lookups.
        /// </summary>
        CustomBindingProperties mProperties;
        CustomBindingProperties Properties
        {
            get 
            {
                if (mProperties == null)
                {
                    mProperties = new CustomBindingProperties(this);
                }
                return mProperties; 
            }
        }

        /// <summary>
        /// Starts empty through base(null) and grows on demand. A lookup of ExactValue adds a
        /// descriptor tied to this BindingSource, and other names fall through to the base search.
        /// </summary>
        class CustomBindingProperties : PropertyDescriptorCollection
        {
            BindingSource mComponent;
            public CustomBindingProperties(BindingSource component) : base(null)
            {
                mComponent = component;
            }

            /// <summary>
            /// The name test is an exact, case-sensitive comparison even when ignoreCase is true.
            /// Example: the first Find("ExactValue") finds nothing, so it creates and stores a
            /// descriptor, and later calls return the stored one. If a different descriptor already
            /// holds that name, a new ExactValue descriptor is returned but not stored.
            /// </summary>
            public override PropertyDescriptor Find(string name, bool ignoreCase)
            {
                PropertyDescriptor desc = base.Find(name, ignoreCase);

                if (name == "ExactValue")
                {
                    if (desc == null)
                    {
                        desc = new ExactValuePropertyDescriptor(mComponent);
                        this.Add(desc);
                    }
                    else if (!(desc is ExactValuePropertyDescriptor))
                    {
                        desc = new ExactValuePropertyDescriptor(mComponent);
                    }
                }
                return desc;
            }

            /// <summary>
            /// Reads and writes Value on the BindingSource it was created for. It throws
            /// NotSupportedException for any other component object.
            /// </summary>
            internal class ExactValuePropertyDescriptor : PropertyDescriptor
            {
                public const string PROPERTY_NAME = "ExactValue";


                BindingSource mComponent;

                public ExactValuePropertyDescriptor(BindingSource component)
                    : base(PROPERTY_NAME, null)
                {
                    mComponent = component;
                }

                /// <summary>
                /// Reports the runtime type of the current value, or object when the value is null,
                /// so the answer follows the value. Example: "SOLID" gives String and 5 gives
                /// Int32.
                /// </summary>
                public override Type PropertyType
                {
                    get 
                    {
                        object value = this.GetValue(mComponent);
                        if (value != null)
                        {
                            return value.GetType();
                        }
                        return typeof(object);
                    }
                }

                public override string Name
                {
                    get { return PROPERTY_NAME; }
                }

                public override Type ComponentType
                {
                    get 
                    {
                        return typeof(BindingSource);
                    }
                }

                /// <summary>
                /// Reset is not offered: CanResetValue is false and ResetValue leaves the value as
                /// it is.
                /// </summary>
                public override bool CanResetValue(object component)
                {
                    return false;
                }

                public override void ResetValue(object component)
                {
                }

                public override object GetValue(object component)
                {
                    if (component != mComponent)
                    {
                        throw new NotSupportedException();
                    }
                    return mComponent.Value;
                }

                public override void SetValue(object component, object value)
                {
                    if (component != mComponent)
                    {
                        throw new NotSupportedException();
                    }
                    mComponent.Value = value ;
                }

                public override bool ShouldSerializeValue(object component)
                {
                    return true;
                }

                public override bool IsReadOnly
                {
                    get 
                    {
                        return false;
                    }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Passes the source value to the control unchanged. When the control writes back a value that
    /// converts to true, a hatch-edit command is queued. False queues nothing.
    /// </summary>
    class HatchTypeToCommandConverter : System.Windows.Data.IValueConverter
    {

        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            // UnsetValue and null return at once, without converting and without sending a
            // command.
            if (value == DependencyProperty.UnsetValue)
            {
                return DependencyProperty.UnsetValue;
            }

            if (value == null)
            {
                return null;
            }
            // Convert.ToBoolean accepts bools, numbers (nonzero is true) and the strings "True"
            // and "False". Other strings throw FormatException.
            bool bresult = System.Convert.ToBoolean(value);
            if (bresult)
            {
                // Each newline ends one input on the command line, so the empty lines at the end
                // act as plain Enter presses.
                string command = "^R_-hatchedit\n_p\n_G\n\n\n\n";

                // The selection collection is flagged IsContinuing before the command is queued,
                // the same order DoCommand uses.
                var dm = Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.Collections.Selection;
                dm.IsContinuing = true;
                RibbonServices.SendStringToExecute(command, true, false, false, true, true);
            }


            // 不改变绑定源的值，防止各种问题
            return DependencyProperty.UnsetValue;
        }

        #endregion
    }


    /// <summary>
    /// Holds back ConvertBack when IsOptimizationEnabled is true. The latest arguments are stored
    /// and the timer started, and when it ticks Apply runs once with them. While that timer is
    /// running, Convert returns Binding.DoNothing so the target is not overwritten during the hold.
    /// With the flag false, ConvertBack stops any pending tick and calls OnConvertBack at once.
    /// Subclasses override OnConvertTo, OnConvertBack and Apply.
    /// </summary>
    class OptimizeBaseConverter : DependencyObject ,System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Arguments of the most recent held-back ConvertBack, which the timer tick replays.
        /// </summary>
        Object _value;
        Type _targetType;
        Object _parameter;
        CultureInfo _culture;
        /// <summary>
        /// A System.Windows.Forms timer, so Tick and therefore Apply run through the UI thread's
        /// message loop.
        /// </summary>
        Timer _holdOnTimer;
        /// <summary>
        /// The active document captured when the value arrived, not when the timer ticks.
        /// </summary>
        Document _document ;


        /// <summary>
        /// The default is false, so unless XAML or code sets the flag, ConvertBack converts
        /// straight away.
        /// </summary>
        public static readonly DependencyProperty IsOptimizationEnabledProperty =
            DependencyProperty.Register("IsOptimizationEnabled",
                                        typeof(Boolean), typeof(OptimizeBaseConverter), new FrameworkPropertyMetadata(
                                            false));

        private static void TargetPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            OptimizeBaseConverter oc = d as OptimizeBaseConverter;
            if (oc != null)
            {
                oc.OnTargetPropertyChanged(e);
            }
        }

        public OptimizeBaseConverter()
        {
            // Created stopped, with a 250 ms interval; it runs only after BackUpAndHoldOn starts
            // it.
            _holdOnTimer = new Timer();
            _holdOnTimer.Interval = 250;
            _holdOnTimer.Tick += new EventHandler(holdOnTimer_Tick);
        }

        void holdOnTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first makes Apply run once per hold instead of every 250 ms.
            _holdOnTimer.Stop();
            Apply(_value, _targetType, _parameter, _culture, _document);
        }

        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A running timer means a held-back value has not yet been applied.
            if (_holdOnTimer.Enabled)
            {
                return System.Windows.Data.Binding.DoNothing;
            }
            return OnConvertTo(value, targetType, parameter, culture);
            
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (IsOptimizationEnabled)
            {
                BackUpAndHoldOn(value, targetType, parameter, culture);
                return DependencyProperty.UnsetValue;
            }
            else
            {
                // Stopping here keeps an older held-back value from being applied after this newer
                // one is converted.
                if (_holdOnTimer.Enabled)
                {
                    _holdOnTimer.Stop();
                }
                return OnConvertBack(value, targetType, parameter, culture);
            }
        }

        #endregion

        private void BackUpAndHoldOn(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // == on object compares references, so an equal value in a different boxed instance
            // counts as new and falls through to store its arguments.
            if (_holdOnTimer.Enabled && _value == value)
            {
                // 如果是相同的值，就不重置定时器的启动
                // 因为这样会导致每次定时器被重置，而时间又不够长，引起不能更新问题
                return;
            }
            // Each new value overwrites the stored arguments. Example: values A and then B
            // arriving before the tick make Apply receive B.
            _value = value;
            _targetType = targetType;
            _parameter = parameter;
            _culture = culture;
            _document = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;

            _holdOnTimer.Start();
        }

        /// <summary>
        /// The defaults pass values through unchanged, and Apply does nothing.
        /// </summary>
        protected virtual object OnConvertTo(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        protected virtual object OnConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        protected virtual void Apply(object value, Type targetType, object parameter, CultureInfo culture, Document document)
        {
        }


        public Boolean IsOptimizationEnabled
        {
            get
            {
                return (Boolean)GetValue(IsOptimizationEnabledProperty);
            }
            set
            {
                SetValue(IsOptimizationEnabledProperty, value);
            }
        }

        private void OnTargetPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            _holdOnTimer.Stop();
        }
    }

    /// <summary>
    /// The immediate path and the held-back Apply both end in DoCommand, so each builds the same
    /// command string.
    /// </summary>
    class HatchPatternNameToCommandConverter : OptimizeBaseConverter
    {

        override protected object OnConvertTo(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        override protected void Apply(object value, Type targetType, object parameter, CultureInfo culture, Document document)
        {
            DoCommand(value, targetType, parameter, culture);
        }

        override protected object OnConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DoCommand(value, targetType, parameter, culture);

            // The pattern change is carried out through the queued command, not by writing the
            // source.
            return DependencyProperty.UnsetValue;
        }

        /// <summary>
        /// Does nothing for null, UnsetValue or DoNothing. An INamedValue is unwrapped to its
        /// Value. "SOLID" and "USER" get fixed strings, names in the AcmHatchPatterns list get that
        /// registry's command, and any other name goes into the general template. Example:
        /// "ANSI31", if not in the list, gives "^R_-hatchedit\n_p\nANSI31\n\n\n".
        /// </summary>
        private void DoCommand(object value, Type targetType, object parameter, CultureInfo culture)
        {
            
            if (value == null || value == DependencyProperty.UnsetValue || value == System.Windows.Data.Binding.DoNothing)
            {
                return;
            }

            INamedValue namevalue = value as INamedValue;
            if (namevalue != null)
            {
                value = namevalue.Value;
            }

            string command;
            // string.Equals here is ordinal and case-sensitive, so "solid" falls through to the
            // later branches.
            if (value.ToString().Equals("SOLID"))
            {
                command = "^R_-hatchedit\n_p\nSOLID\n";
            }
            else if (value.ToString().Equals("USER"))
            {
                command = "^R_-hatchedit\n_p\nUSER\n\n\n\n";
            }
            else if (AcmHatchPatterns.Instance.AllAcmPatterns.Contains(value.ToString()))
            {
                command = AcmHatchPatterns.Instance.GetAcmPatternCommand(value.ToString());
            }
            else {
                command = string.Format("^R_-hatchedit\n_p\n{0}\n\n\n", value.ToString());
            }
            var dm = Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.Collections.Selection;
            dm.IsContinuing = true;
            RibbonServices.SendStringToExecute(command, true, false, false, true, true);
        }
    }

    /// <summary>
    /// Before a change is passed back, objects on locked layers are removed from the current
    /// selection. The value goes through only if at least one object remains. Example: with 5
    /// selected and 2 locked, the dialog reports 2, and since 2 &lt; 5 the value is returned. With
    /// 3 of 3 locked, or an empty selection (0 &lt; 0 is false), UnsetValue leaves the source
    /// untouched.
    /// </summary>
    class LockedObjectsChecker : System.Windows.Data.IValueConverter
    {

        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var dm = Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.Collections.Selection;
            // The selection size before removal, compared below with the number removed.
            int scount = ((DataItemCollection)dm).Count;
            int count = dm.RemoveNonEditableObjects(NonEditableType.ObjectOnLockedLayer);

            if (count > 0)
            {
                // While a live preview is being recorded, the exception takes the place of the
                // dialog.
                if (LivePreview.IsPreviewRecording())
                {
                    throw new NotSupportedException();
                }
                // The removed count is passed to the dialog under the key
                // NumberOfObjectsOnLockedLayer.
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("NumberOfObjectsOnLockedLayer", count.ToString());
                Autodesk.Windows.TaskDialog dialog = Autodesk.Windows.TaskDialog.CreateFromFile(
                                    AcadTaskDialogs.Source(),
                                    AcadTaskDialogs.PropertiesObjectsOnLockedLayers,
                                    dic
                                 );

                // The AutoCAD main window handle is passed as the dialog's owner.
                dialog.Show(Autodesk.AutoCAD.ApplicationServices.Core.Application.MainWindow.Handle);
            }

            if (count < scount)
            {
                return value;
            }            
            return DependencyProperty.UnsetValue;
        }

        #endregion
    }


    /// <summary>
    /// Normalises a stored pattern name for display. With no active document, or a value that is
    /// not a non-empty string, it returns null. The User category becomes "USER" and Solid becomes
    /// "SOLID". Otherwise one leading '*' or '_' is removed, and the result is upper-cased.
    /// Example: "_ansi31" gives "ANSI31", and "*_X" gives "_X".
    /// </summary>
    class HatchPatternNameConverter : System.Windows.Data.IValueConverter
    {

        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument == null)
            {
                return null;
            }
            string name = value as string;
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            PatPatternCategory cat = HatchPatterns.ValidPatternName(name);
            switch (cat)
            {
                case PatPatternCategory.User:
                    name = "USER";
                    break;
                case PatPatternCategory.Solid:
                    name = "SOLID";
                    break;
                default:
                    if (name[0] == '*' || name[0] == '_')
                    {
                        name = name.Substring(1);
                    }
                    break;
            }
            return name.ToUpper();
        }

        /// <summary>
        /// Names in the AcmHatchPatterns list and names of the User category both go back as
        /// "_USER". Every other name passes unchanged.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (AcmHatchPatterns.Instance.AllAcmPatterns.Contains(value.ToString()))
            {
                return "_USER";
            }
            PatPatternCategory cat = HatchPatterns.ValidPatternName(value.ToString());
            if (cat == PatPatternCategory.User)
            {
                return "_USER";
            }
            return value;
        }

        #endregion
    }

    /// <summary>
    /// An int goes through Utils.GetGradientDisplayText. Anything else, null included, passes
    /// unchanged.
    /// </summary>
    class GradientValueToDislayTextConverter : System.Windows.Data.IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null || ! (value is int) )
            {
                return value;
            }

            return Utils.GetGradientDisplayText((int) value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // An empty string, or a negative result from GetGradientValue, gives
            // Binding.DoNothing, so the source keeps its current value.
            string strv = value as string;
            if (string.IsNullOrEmpty(strv))
            {
                return System.Windows.Data.Binding.DoNothing;
            }
            int iDataValue = Utils.GetGradientValue(strv);
            if (iDataValue < 0)
            {
                return System.Windows.Data.Binding.DoNothing;
            }

            return iDataValue;
        }

        #endregion
    }
}
