/*
 * Keeps the navigation ribbon toggles' pressed state and images current.
 * ObservableConstructionLineModeSource polls the construction line mode on each application idle
 * and raises IsRayMode only when the value differs from the last one seen.
 * ConstructionLineModeRibbonToggleButton mirrors that value into IsPressed, and
 * ObservableConstructionLineImageSource forwards it, together with theme changes, as an Images
 * change. ConstructionLineImageSource then rewrites image keys with an _R suffix in ray mode. The
 * design navigation and browser toggles instead compute IsPressed each time it is read.
 */
using System;
using System.Linq;
using Autodesk.Windows;
using Autodesk.AutoCADM.Interop.Ribbon;
using Autodesk.AutoCADM.Windows;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.ApplicationServices;
using System.ComponentModel;

namespace Autodesk.AutoCADM.Ribbon
{
    /// <summary>
    /// 구조(구조 팔레트)
    /// </summary>
    public class ConstructionLineModeRibbonToggleButton : RibbonToggleButton
    {
        public ConstructionLineModeRibbonToggleButton() : base()
        {
        }

        protected override void OnInitialized(object sender, EventArgs e)
        {
            // Reading Instance here also creates the mode source on first use, which is what
            // attaches its idle polling.
            ObservableConstructionLineModeSource.Instance.PropertyChanged += NotifyConstructionLineModeChanged;   // 구조선 모드 변경시

            base.OnInitialized(sender, e);
        }

        protected override void OnUninitialized(object sender, EventArgs e)
        {
            base.OnUninitialized(sender, e);

            ObservableConstructionLineModeSource.Instance.PropertyChanged -= NotifyConstructionLineModeChanged;
        }

        protected override string MenuMacroID
        {
            get
            {
                return "amid_amconstswi";
            }
        }

        protected void NotifyConstructionLineModeChanged(object sender, PropertyChangedEventArgs e)
        {
            var eco = sender as ObservableConstructionLineModeSource;

            if (null != eco)
            {
                // Senders other than the mode source are ignored; the explicit IsPressed
                // notification lets bindings see the new pressed state.
                this.IsPressed = eco.IsRayMode;

                NotifyPropertyChanged("IsPressed");
            }
        }
    }

    /// <summary>
    /// 구조 이미지 원본
    /// </summary>
    public class ObservableConstructionLineModeSource : INotifyPropertyChanged
    {
        private ObservableConstructionLineModeSource()
            : base()
        {
            // @ 안으면 상태이미지 버튼에 바인딩되지 않음
            Autodesk.AutoCAD.ApplicationServices.Core.Application.Idle += OnApplicationIdle;
        }

        public static ObservableConstructionLineModeSource Instance
        {
            get
            {
                if (null == mInstance)
                    mInstance = new ObservableConstructionLineModeSource();

                return mInstance;
            }
        }

        public bool IsRayMode
        {
            get
            {
                // ConstructionLineMode가 없으면 마지막으로 확인한 값을 반환함.
                ConstructionLineMode eco = ConstructionLineMode.Instance();
                // When ConstructionLineMode.Instance() returns null, the cached value is returned
                // unchanged, starting as false; otherwise each read also overwrites the cache.
                if (null != eco)
                    mIsRayMode = eco.IsRayMode();

                return mIsRayMode;
            }
        }

        /// <summary>
        /// The previous value must be copied before the IsRayMode getter runs, because that getter
        /// overwrites the cache. The getter is evaluated first in the condition, so the cache is
        /// refreshed on every idle pass even with no subscribers. Example: with the cache at false
        /// and the mode now ray, the previous value is false and the getter returns true, so one
        /// event is raised; the next pass finds both true and raises nothing.
        /// </summary>
        protected void OnApplicationIdle(object sender, EventArgs e)
        {
            Document acDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            if (null == acDoc)
            {
                return;
            }

            // IsRayMode가 OnApplicationIdle마다 갱신되고 있기 때문에, 변경사항 비교를 위해 이전 속성 값을 유지합니다.
            bool previousRayMode = mIsRayMode;

            // IsRayMode 속성의 변경사항이 있는지 체크하여, 이벤트를 발생시킵니다. 바인딩된 버튼의 이미지가 동적으로 변경됩니다.
            if ((previousRayMode != this.IsRayMode) && (PropertyChanged != null))
                PropertyChanged(this, new PropertyChangedEventArgs("IsRayMode"));
        }

        // 구조선 Ray 모드 상태를 보관하는 변수
        private bool mIsRayMode = false;
        private static ObservableConstructionLineModeSource mInstance;

        /// <summary>
        /// 모드 변경시 발생하는 이벤트
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }

    /// <summary>
    /// 구조 이미지 소스
    /// </summary>
    public class ObservableConstructionLineImageSource : INotifyPropertyChanged
    {
        private ObservableConstructionLineImageSource()
            : base()
        {
            // 구조 모드 바인딩 / 라이트다크 바인딩.
            ObservableConstructionLineModeSource.Instance.PropertyChanged += NotifyConstructionLineModeThemeChanged;
            ObservableThemedSource.Instance.PropertyChanged += NotifyConstructionLineModeThemeChanged;
        }

        protected void NotifyConstructionLineModeThemeChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only IsRayMode from the mode source and Images from the themed source matter. Both
            // are re-announced as one Images change, so a single binding path covers both mode and
            // theme.
            if ("IsRayMode" != e.PropertyName && "Images" != e.PropertyName)
                return;

            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs("Images"));
        }

        public ConstructionLineImageSource Images
        {
            get
            {
                // Created lazily and kept in a static field; the image source has no fields and
                // reads the mode and theme on every lookup.
                if (null == mConstructionLineImageSource)
                    mConstructionLineImageSource = new ConstructionLineImageSource();

                return mConstructionLineImageSource;
            }
        }

        public static ObservableConstructionLineImageSource Instance
        {
            get
            {
                if (null == mInstance)
                    mInstance = new ObservableConstructionLineImageSource();

                return mInstance;
            }
        }

        /// <summary>
        /// 모드 변경시 발생하는 이벤트
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        static ObservableConstructionLineImageSource mInstance;
        static ConstructionLineImageSource mConstructionLineImageSource;
    }

    /// <summary>
    /// 구조 이미지 
    /// </summary>
    public class ConstructionLineImageSource
    {
        public System.Windows.Media.ImageSource this[string value]
        {
            get
            {
                // Example: the key a/b/NAME/5 splits into four segments and the last parses to 5.
                // In ray mode it becomes a/b/NAME_R/5 before the themed lookup; otherwise it is
                // passed on unchanged.
                string[] contextAreaImagePath = value.Split('/');
                int resourceId = 0;

                // Keys need more than two segments and a last segment that parses as a positive
                // integer; anything else returns null.
                if ((2 < contextAreaImagePath.Length) && int.TryParse(contextAreaImagePath[contextAreaImagePath.Length - 1], out resourceId) && (0 < resourceId))
                {
                    if (ObservableConstructionLineModeSource.Instance.IsRayMode)
                    {
                        contextAreaImagePath[contextAreaImagePath.Length - 2] += "_R";
                    }
                    value = string.Join("/", contextAreaImagePath, 0, contextAreaImagePath.Length);
                    return ObservableThemedSource.Instance.Images[value];
                }
                
                return null;
            }
        }
    }

    /// <summary>
    /// 구조(현재 팔레트에서 호출시)
    /// </summary>
    public class DesignNavigationRibbonToggleButton : RibbonToggleButton
    {
        public DesignNavigationRibbonToggleButton() : base()
        {
        }

        public override bool IsPressed
        {
            get
            {
                // IsPressed is computed on every read. With no Structure instance it reports false
                // without changing the stored value; otherwise it stores InDesignNavigationMode()
                // through the setter and returns it.
                Structure eco = Structure.Instance();

                if (null == eco)
                    return false;

                this.IsPressed = eco.InDesignNavigationMode();

                return base.IsPressed;
            }
            set
            {
                base.IsPressed = value;
            }
        }

        protected override string MenuMacroID
        {
            get
            {
                return "amid_amsnavmode";
            }
        }
    }

    /// <summary>
    /// 사고전개도(browser)
    /// </summary>
    public class MechanicalBrowserRibbonToggleButton : RibbonToggleButton
    {
        public MechanicalBrowserRibbonToggleButton() : base()
        {
        }

        public override bool IsPressed
        {
            get
            {
                // Same pattern as the design navigation toggle, using whether the browser is
                // displayed.
                MechanicalBrowser eco = MechanicalBrowser.Instance();

                if (null == eco)
                    return false;

                this.IsPressed = eco.IsDisplayed();

                return base.IsPressed;
            }
            set
            {
                base.IsPressed = value;
            }
        }

        protected override string MenuMacroID
        {
            get
            {
                return "amid_ambrowser";
            }
        }
    }
}
