/*
 * Shows a modal choice of set format for a match, one button per format. Each button handler
 * writes a code into mm.lite_no_matches, saves the match and pops the modal page, but only when
 * Button_Press_Delay allows it. The codes are 4 and 5 for the fixed-set buttons and -2 and -3 for
 * the recreation winning-set buttons. InitializeComponent builds the layout and wires the
 * handlers. If a resource or file provider supplies the page's XAML, it loads that at runtime
 * instead.
 */
#pragma warning disable 1591

namespace TelviRa.Views {
    
    
    /// <summary>
    ///     SetNumberSelect
    /// </summary>
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("D:\\Projects\\Net\\telvira_mobile_lite\\VolleyBallMobile\\VolleyBallMobile\\Views" +
        "\\Set\\Setup\\SetNumberSelect.xaml")]
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public class SetNumberSelect : TelviRa.Views.TitleMenuOKCancelContentPage {
        
        /// <summary>
        /// Match whose lite_no_matches is overwritten by whichever button the scorer taps, and saved.
        /// </summary>
        private global::TelviRa.Model.MatchModel mm;
        
        /// <summary>
        /// The six control fields are assigned in InitializeComponent, either directly or through
        /// the runtime name lookup, so they are unset until that call returns.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private global::Xamarin.Forms.Label lblTitle1;
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private global::CustomRenderer.FlatButton cmd4Pressed;
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private global::CustomRenderer.FlatButton cmd5Pressed;
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private global::Xamarin.Forms.Label lblTitle2;
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private global::CustomRenderer.FlatButton cmdRecreation2WinSet;
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private global::CustomRenderer.FlatButton cmdRecreation3WinSet;
        
        /// <summary>
        /// mm is stored before InitializeComponent so the handlers wired there always have a match
        /// to update. Both inherited OK and Cancel controls are then hidden, which leaves the four
        /// choice buttons to confirm a format.
        /// </summary>
        public SetNumberSelect(global::TelviRa.Model.MatchModel mm) {
            this.mm = mm;
            this.InitializeComponent();
            this.OK_Visible = false;
            this.Cancel_Visible = false;
        }
        
        /// <summary>
        /// Closes the page without touching mm. Like every handler here, it acts only when
        /// Button_Press_Delay returns true and otherwise ignores the tap.
        /// </summary>
        private void Cancel_Command_Click() {
            if (Button_Press_Delay()) {
                this.Navigation.PopModalAsync();
            }
        }
        
        /// <summary>
        /// A positive code means a fixed number of sets: this button stores 4. The value is saved
        /// before the page is popped.
        /// </summary>
        private void Cmd4Pressed_Clicked(object sender, global::System.EventArgs e) {
            if (Button_Press_Delay()) {
                mm.lite_no_matches = 4;
                mm.Save();
                this.Navigation.PopModalAsync();
            }
        }
        
        private void Cmd5Pressed_Clicked(object sender, global::System.EventArgs e) {
            if (Button_Press_Delay()) {
                mm.lite_no_matches = 5;
                mm.Save();
                this.Navigation.PopModalAsync();
            }
        }
        
        /// <summary>
        /// A negative code marks a recreation match by winning sets: this button stores -2 for "2
        /// Winning Sets", and the next one stores -3 for "3 Winning Sets".
        /// </summary>
        private void CmdRecreation2WinSet_Clicked(object sender, global::System.EventArgs e) {
            if (Button_Press_Delay()) {
                mm.lite_no_matches = -2;
                mm.Save();
                this.Navigation.PopModalAsync();
            }
        }
        
        private void CmdRecreation3WinSet_Clicked(object sender, global::System.EventArgs e) {
            if (Button_Press_Delay()) {
                mm.lite_no_matches = -3;
                mm.Save();
                this.Navigation.PopModalAsync();
            }
        }
        
        /// <summary>
        /// If either provider yields markup, the runtime path is taken and this method returns
        /// early. Otherwise it builds, in order: a title label, two green fixed-set buttons, a
        /// one-unit black divider, a second label and two blue recreation buttons. These sit in a
        /// StackLayout inside a ContentView templated by the TitleMenuOKCancelContentPage resource.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private void InitializeComponent() {
            if(global::Xamarin.Forms.Internals.ResourceLoader.ResourceProvider!=null
                       && global::Xamarin.Forms.Internals.ResourceLoader.ResourceProvider(typeof(SetNumberSelect).Assembly.GetName(), "TelviRa.Droid.Views.Set.Setup.SetNumberSelect.xaml") != null) {
                        __InitComponentRuntime();
                        return;
            }
            if (
             global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider != null
                            && global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider(GetType()) != null)
			{
				__InitComponentRuntime();
				return;
			}
			global::Xamarin.Forms.Xaml.StaticResourceExtension __staticresource1 = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
            global::Xamarin.Forms.Label __element13 = new global::Xamarin.Forms.Label();
            global::Xamarin.Forms.Xaml.StaticResourceExtension __staticresource2 = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
            global::CustomRenderer.FlatButton __element18 = new global::CustomRenderer.FlatButton();
            global::Xamarin.Forms.Xaml.StaticResourceExtension __staticresource3 = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
            global::CustomRenderer.FlatButton __element24 = new global::CustomRenderer.FlatButton();
            global::Xamarin.Forms.BoxView __element31 = new global::Xamarin.Forms.BoxView();
            global::Xamarin.Forms.Label __element35 = new global::Xamarin.Forms.Label();
            global::Xamarin.Forms.Xaml.StaticResourceExtension __staticresource4 = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
            global::CustomRenderer.FlatButton __element39 = new global::CustomRenderer.FlatButton();
            global::Xamarin.Forms.Xaml.StaticResourceExtension __staticresource5 = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
            global::CustomRenderer.FlatButton __element45 = new global::CustomRenderer.FlatButton();
            global::Xamarin.Forms.StackLayout __element12 = new global::Xamarin.Forms.StackLayout();
            global::Xamarin.Forms.ContentView __element10 = new global::Xamarin.Forms.ContentView();
            SetNumberSelect __element57 = this;
            global::Xamarin.Forms.Internals.NameScope __ns0 = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope.SetNameScope(__element57, __ns0);
            global::Xamarin.Forms.Internals.NameScope.SetNameScope(__element10, __ns0);
            global::Xamarin.Forms.Internals.NameScope.SetNameScope(__element12, __ns0);
            global::Xamarin.Forms.Internals.NameScope.SetNameScope(__element13, __ns0);
            ((global::Xamarin.Forms.Internals.INameScope)__ns0).RegisterName("lblTitle1", __element13);
            global::Xamarin.Forms.Internals.NameScope.SetNameScope(__element18, __ns0);
            ((global::Xamarin.Forms.Internals.INameScope)__ns0).RegisterName("cmd4Pressed", __element18);
            global::Xamarin.Forms.Internals.NameScope.SetNameScope(__element24, __ns0);
            ((global::Xamarin.Forms.Internals.INameScope)__ns0).RegisterName("cmd5Pressed", __element24);
            global::Xamarin.Forms.Internals.NameScope.SetNameScope(__element31, __ns0);
            global::Xamarin.Forms.Internals.NameScope.SetNameScope(__element35, __ns0);
            ((global::Xamarin.Forms.Internals.INameScope)__ns0).RegisterName("lblTitle2", __element35);
            global::Xamarin.Forms.Internals.NameScope.SetNameScope(__element39, __ns0);
            ((global::Xamarin.Forms.Internals.INameScope)__ns0).RegisterName("cmdRecreation2WinSet", __element39);
            global::Xamarin.Forms.Internals.NameScope.SetNameScope(__element45, __ns0);
            ((global::Xamarin.Forms.Internals.INameScope)__ns0).RegisterName("cmdRecreation3WinSet", __element45);
            this.lblTitle1 = __element13;
            this.cmd4Pressed = __element18;
            this.cmd5Pressed = __element24;
            this.lblTitle2 = __element35;
            this.cmdRecreation2WinSet = __element39;
            this.cmdRecreation3WinSet = __element45;
            __staticresource1.Key = "TitleMenuOKCancelContentPage";
            global::Xamarin.Forms.Xaml.StaticResourceExtension __parameter1 = __staticresource1;
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider1 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
__serviceProvider1.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] { __element10, __element57, }, global::Xamarin.Forms.TemplatedView.ControlTemplateProperty));
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __nsResolver2 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __nsResolver2.Add("", "http://xamarin.com/schemas/2014/forms");
            __nsResolver2.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __nsResolver2.Add("ctl", "clr-namespace:CustomRenderer");
            __nsResolver2.Add("page", "clr-namespace:TelviRa.Views");
            __nsResolver2.Add("lang", "clr-namespace:TelviRa.ResX");
            __nsResolver2.Add("conv", "clr-namespace:TelviRa.Converter");
__serviceProvider1.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__nsResolver2, typeof(SetNumberSelect).Assembly));
__serviceProvider1.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(10, 19)));
            global::System.Object __object10 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__parameter1).ProvideValue(__serviceProvider1);
            __element10.ControlTemplate = (global::Xamarin.Forms.ControlTemplate) __object10;
            __element12.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(10, 2, 10, 2));
            __element12.SetValue(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, global::Xamarin.Forms.Color.AliceBlue);
            __element12.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
            __element12.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.StartAndExpand);
            __element13.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(0));
            global::Xamarin.Forms.Label __element14 = __element13;
            global::Xamarin.Forms.BindableProperty __bindableproperty7 = global::Xamarin.Forms.Label.FontSizeProperty;
            global::Xamarin.Forms.FontSizeConverter __fontsizeconverter4 = new global::Xamarin.Forms.FontSizeConverter();
            string __valuestring4 = "Medium";
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider3 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
__serviceProvider3.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] { __element13, __element12, __element10, __element57, }, global::Xamarin.Forms.Label.FontSizeProperty));
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __nsResolver4 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __nsResolver4.Add("", "http://xamarin.com/schemas/2014/forms");
            __nsResolver4.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __nsResolver4.Add("ctl", "clr-namespace:CustomRenderer");
            __nsResolver4.Add("page", "clr-namespace:TelviRa.Views");
            __nsResolver4.Add("lang", "clr-namespace:TelviRa.ResX");
            __nsResolver4.Add("conv", "clr-namespace:TelviRa.Converter");
__serviceProvider3.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__nsResolver4, typeof(SetNumberSelect).Assembly));
__serviceProvider3.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(19, 37)));
            __element14.SetValue(__bindableproperty7, ((global::Xamarin.Forms.IExtendedTypeConverter)__fontsizeconverter4).ConvertFromInvariantString(__valuestring4, __serviceProvider3));
            __element13.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 50.0);
            __element13.SetValue(global::Xamarin.Forms.Label.TextProperty, "Select the Required Number of Sets for Youth competition");
            ((global::Xamarin.Forms.Layout<global::Xamarin.Forms.View>)(__element12)).Children.Add(__element13);
            __element18.Clicked += new global::System.EventHandler(this.Cmd4Pressed_Clicked);
            __staticresource2.Key = "SetSetupButtonStyleLightGreen";
            global::Xamarin.Forms.Xaml.StaticResourceExtension __parameter2 = __staticresource2;
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider5 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
__serviceProvider5.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] { __element18, __element12, __element10, __element57, }, global::Xamarin.Forms.VisualElement.StyleProperty));
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __nsResolver6 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __nsResolver6.Add("", "http://xamarin.com/schemas/2014/forms");
            __nsResolver6.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __nsResolver6.Add("ctl", "clr-namespace:CustomRenderer");
            __nsResolver6.Add("page", "clr-namespace:TelviRa.Views");
            __nsResolver6.Add("lang", "clr-namespace:TelviRa.ResX");
            __nsResolver6.Add("conv", "clr-namespace:TelviRa.Converter");
__serviceProvider5.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__nsResolver6, typeof(SetNumberSelect).Assembly));
__serviceProvider5.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(26, 29)));
            object __object18 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__parameter2).ProvideValue(__serviceProvider5);
            __element18.Style = (global::Xamarin.Forms.Style) __object18;
            __element18.SetValue(global::Xamarin.Forms.Button.TextProperty, "4 Fixed Sets");
            __element18.SetValue(global::Xamarin.Forms.Button.TextColorProperty, global::Xamarin.Forms.Color.Black);
            ((global::Xamarin.Forms.Layout<global::Xamarin.Forms.View>)(__element12)).Children.Add(__element18);
            __element24.Clicked += new global::System.EventHandler(this.Cmd5Pressed_Clicked);
            __staticresource3.Key = "SetSetupButtonStyleLightGreen";
            global::Xamarin.Forms.Xaml.StaticResourceExtension __parameter3 = __staticresource3;
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider7 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
__serviceProvider7.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] { __element24, __element12, __element10, __element57, }, global::Xamarin.Forms.VisualElement.StyleProperty));
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __nsResolver8 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __nsResolver8.Add("", "http://xamarin.com/schemas/2014/forms");
            __nsResolver8.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __nsResolver8.Add("ctl", "clr-namespace:CustomRenderer");
            __nsResolver8.Add("page", "clr-namespace:TelviRa.Views");
            __nsResolver8.Add("lang", "clr-namespace:TelviRa.ResX");
            __nsResolver8.Add("conv", "clr-namespace:TelviRa.Converter");
__serviceProvider7.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__nsResolver8, typeof(SetNumberSelect).Assembly));
__serviceProvider7.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(32, 29)));
            object __object24 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__parameter3).ProvideValue(__serviceProvider7);
            __element24.Style = (global::Xamarin.Forms.Style) __object24;
            __element24.SetValue(global::Xamarin.Forms.Button.TextProperty, "5 Fixed Sets");
            __element24.SetValue(global::Xamarin.Forms.Button.TextColorProperty, global::Xamarin.Forms.Color.Black);
            ((global::Xamarin.Forms.Layout<global::Xamarin.Forms.View>)(__element12)).Children.Add(__element24);
            __element31.SetValue(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, global::Xamarin.Forms.Color.Black);
            __element31.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 1.0);
            ((global::Xamarin.Forms.Layout<global::Xamarin.Forms.View>)(__element12)).Children.Add(__element31);
            __element35.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(0));
            global::Xamarin.Forms.Label __element36 = __element35;
            global::Xamarin.Forms.BindableProperty __bindableproperty14 = global::Xamarin.Forms.Label.FontSizeProperty;
            global::Xamarin.Forms.FontSizeConverter __fontsizeconverter5 = new global::Xamarin.Forms.FontSizeConverter();
            string __valuestring5 = "Medium";
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider9 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
__serviceProvider9.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] { __element35, __element12, __element10, __element57, }, global::Xamarin.Forms.Label.FontSizeProperty));
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __nsResolver10 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __nsResolver10.Add("", "http://xamarin.com/schemas/2014/forms");
            __nsResolver10.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __nsResolver10.Add("ctl", "clr-namespace:CustomRenderer");
            __nsResolver10.Add("page", "clr-namespace:TelviRa.Views");
            __nsResolver10.Add("lang", "clr-namespace:TelviRa.ResX");
            __nsResolver10.Add("conv", "clr-namespace:TelviRa.Converter");
__serviceProvider9.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__nsResolver10, typeof(SetNumberSelect).Assembly));
__serviceProvider9.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(39, 37)));
            __element36.SetValue(__bindableproperty14, ((global::Xamarin.Forms.IExtendedTypeConverter)__fontsizeconverter5).ConvertFromInvariantString(__valuestring5, __serviceProvider9));
            __element35.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 50.0);
            __element35.SetValue(global::Xamarin.Forms.Label.TextProperty, "Select the Required Recreation Match");
            ((global::Xamarin.Forms.Layout<global::Xamarin.Forms.View>)(__element12)).Children.Add(__element35);
            __element39.Clicked += new global::System.EventHandler(this.CmdRecreation2WinSet_Clicked);
            __staticresource4.Key = "SetSetupButtonStyleLightBlue";
            global::Xamarin.Forms.Xaml.StaticResourceExtension __parameter4 = __staticresource4;
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider11 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
__serviceProvider11.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] { __element39, __element12, __element10, __element57, }, global::Xamarin.Forms.VisualElement.StyleProperty));
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __nsResolver12 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __nsResolver12.Add("", "http://xamarin.com/schemas/2014/forms");
            __nsResolver12.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __nsResolver12.Add("ctl", "clr-namespace:CustomRenderer");
            __nsResolver12.Add("page", "clr-namespace:TelviRa.Views");
            __nsResolver12.Add("lang", "clr-namespace:TelviRa.ResX");
            __nsResolver12.Add("conv", "clr-namespace:TelviRa.Converter");
__serviceProvider11.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__nsResolver12, typeof(SetNumberSelect).Assembly));
__serviceProvider11.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(45, 29)));
            object __object39 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__parameter4).ProvideValue(__serviceProvider11);
            __element39.Style = (global::Xamarin.Forms.Style) __object39;
            __element39.SetValue(global::Xamarin.Forms.Button.TextProperty, "2 Winning Sets");
            __element39.SetValue(global::Xamarin.Forms.Button.TextColorProperty, global::Xamarin.Forms.Color.Black);
            ((global::Xamarin.Forms.Layout<global::Xamarin.Forms.View>)(__element12)).Children.Add(__element39);
            __element45.Clicked += new global::System.EventHandler(this.CmdRecreation3WinSet_Clicked);
            __staticresource5.Key = "SetSetupButtonStyleLightBlue";
            global::Xamarin.Forms.Xaml.StaticResourceExtension __parameter5 = __staticresource5;
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProvider13 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
__serviceProvider13.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] { __element45, __element12, __element10, __element57, }, global::Xamarin.Forms.VisualElement.StyleProperty));
            global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver __nsResolver14 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
            __nsResolver14.Add("", "http://xamarin.com/schemas/2014/forms");
            __nsResolver14.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __nsResolver14.Add("ctl", "clr-namespace:CustomRenderer");
            __nsResolver14.Add("page", "clr-namespace:TelviRa.Views");
            __nsResolver14.Add("lang", "clr-namespace:TelviRa.ResX");
            __nsResolver14.Add("conv", "clr-namespace:TelviRa.Converter");
__serviceProvider13.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__nsResolver14, typeof(SetNumberSelect).Assembly));
__serviceProvider13.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(51, 29)));
            object __object45 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__parameter5).ProvideValue(__serviceProvider13);
            __element45.Style = (global::Xamarin.Forms.Style) __object45;
            __element45.SetValue(global::Xamarin.Forms.Button.TextProperty, "3 Winning Sets");
            __element45.SetValue(global::Xamarin.Forms.Button.TextColorProperty, global::Xamarin.Forms.Color.Black);
            ((global::Xamarin.Forms.Layout<global::Xamarin.Forms.View>)(__element12)).Children.Add(__element45);
            __element10.SetValue(global::Xamarin.Forms.ContentView.ContentProperty, __element12);
            __element57.SetValue(global::Xamarin.Forms.ContentPage.ContentProperty, __element10);
        }
        
        /// <summary>
        /// The lookup names must match the names registered in the markup so that each field gets
        /// its control.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private void __InitComponentRuntime() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(SetNumberSelect));
            lblTitle1 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblTitle1");
            cmd4Pressed = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::CustomRenderer.FlatButton>(this, "cmd4Pressed");
            cmd5Pressed = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::CustomRenderer.FlatButton>(this, "cmd5Pressed");
            lblTitle2 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblTitle2");
            cmdRecreation2WinSet = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::CustomRenderer.FlatButton>(this, "cmdRecreation2WinSet");
            cmdRecreation3WinSet = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::CustomRenderer.FlatButton>(this, "cmdRecreation3WinSet");
        }
    }
}

#pragma warning restore 1591
