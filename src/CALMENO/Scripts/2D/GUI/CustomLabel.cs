/// <summary>
/// One custom label text for one named object in one language, kept in a session's customLabels
/// list.
/// </summary>
public class CustomLabel
{
	public string objectName = string.Empty;
	public string language = string.Empty;
	public string customLabel = string.Empty;
}
