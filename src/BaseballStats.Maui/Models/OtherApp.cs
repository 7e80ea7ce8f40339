/*
 * Carries another app's name, description, icon path, and Android and iOS ids.
 */
namespace BaseballStats.Maui.Models;

public record OtherApp(string Name, string Description, string IconPath, string AndroidAppId, string IosAppId);
