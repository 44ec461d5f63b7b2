using System.Configuration;
using System.Drawing;

namespace CepVakit.Properties
{
    /// <summary>
    /// User-scope settings kept across restarts. The defaults are Form1's own starting values;
    /// an empty WidgetLocation means no position was saved yet.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting, DefaultSettingValue("33")]
        public int il_index { get => (int)this[nameof(il_index)]; set => this[nameof(il_index)] = value; }

        [UserScopedSetting, DefaultSettingValue("0")]
        public int ilce { get => (int)this[nameof(ilce)]; set => this[nameof(ilce)] = value; }

        [UserScopedSetting, DefaultSettingValue("İSTANBUL")]
        public string CityName { get => (string)this[nameof(CityName)]; set => this[nameof(CityName)] = value; }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool tema { get => (bool)this[nameof(tema)]; set => this[nameof(tema)] = value; }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool icon_change { get => (bool)this[nameof(icon_change)]; set => this[nameof(icon_change)] = value; }

        [UserScopedSetting, DefaultSettingValue("0")]
        public int counter_icon_type { get => (int)this[nameof(counter_icon_type)]; set => this[nameof(counter_icon_type)] = value; }

        [UserScopedSetting, DefaultSettingValue("0, 0")]
        public Point WidgetLocation { get => (Point)this[nameof(WidgetLocation)]; set => this[nameof(WidgetLocation)] = value; }
    }
}
