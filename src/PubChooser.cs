/// <summary>
/// Maps PluginScript.isTablet to TABLET and anything else to PHONE.
/// </summary>
public class PubChooser {
	public enum DeviceType {
		PHONE,
		TABLET
	}

	public static DeviceType getDeviceType() {
		return PluginScript.isTablet() ? DeviceType.TABLET : DeviceType.PHONE;
	}
}
