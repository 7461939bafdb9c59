/// <summary>
/// Holds which of the three LanType values is in use.
/// </summary>
public class LanguageData {

	public enum LanType { English, ChineseT, ChineseS }

	public LanType type;
}
