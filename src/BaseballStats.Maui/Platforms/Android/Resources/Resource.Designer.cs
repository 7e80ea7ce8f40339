#pragma warning disable 1591

namespace BaseballStats.Maui {

  // Aapt-generated file. Do not edit!
  [System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "12.3.99.85")]
  public partial class Resource
  {

    static Resource() {
      global::Android.Runtime.ResourceIdManager.UpdateIdValues();
    }

    public partial class Attribute {

      static Attribute() {
        global::Android.Runtime.ResourceIdManager.UpdateIdValues();
      }

      private Attribute() {
      }
    }

    public class Boolean {

      // aapt resource value: 0x7f040000
      public const int abc_action_bar_embed_tabs = 2130968576;

      // aapt resource value: 0x7f040001
      public const int abc_config_actionMenuItemAllCaps = 2130968577;

      // aapt resource value: 0x7f040002
      public const int enable_system_alarm_service_default = 2130968578;

      // aapt resource value: 0x7f040003
      public const int enable_system_foreground_service_default = 2130968579;

      // aapt resource value: 0x7f040004
      public const int enable_system_job_service_default = 2130968580;

      // aapt resource value: 0x7f040005
      public const int mtrl_btn_textappearance_all_caps = 2130968581;

      // aapt resource value: 0x7f040006
      public const int workmanager_test_configuration = 2130968582;

      static Boolean() {
        global::Android.Runtime.ResourceIdManager.UpdateIdValues();
      }

      private Boolean() {
      }
    }

    public partial class Color {
      static Color() {
        global::Android.Runtime.ResourceIdManager.UpdateIdValues();
      }

      private Color() {
      }
    }

    public partial class Style {

      static Style() {
        global::Android.Runtime.ResourceIdManager.UpdateIdValues();
      }

      private Style() {
      }
    }

    public partial class Styleable
    {

      private Styleable()
      {
      }
    }

    public partial class Xml
    {

      // aapt resource value: 0x7f120000
      public const int image_share_filepaths = 2131886080;

      // aapt resource value: 0x7f120001
      public const int microsoft_maui_essentials_fileprovider_file_paths = 2131886081;

      // aapt resource value: 0x7f120002
      public const int standalone_badge = 2131886082;

      // aapt resource value: 0x7f120003
      public const int standalone_badge_gravity_bottom_end = 2131886083;

      // aapt resource value: 0x7f120004
      public const int standalone_badge_gravity_bottom_start = 2131886084;

      // aapt resource value: 0x7f120005
      public const int standalone_badge_gravity_top_start = 2131886085;

      // aapt resource value: 0x7f120006
      public const int standalone_badge_offset = 2131886086;
      
      static Xml()
      {
        global::Android.Runtime.ResourceIdManager.UpdateIdValues();
      }

      private Xml()
      {
      }
    }
  }
}
#pragma warning restore 1591
