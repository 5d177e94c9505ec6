/// <summary>
/// Data describing one content file: name, extension, description, model reference and two flags.
/// </summary>
public class CSContentView
{
	public string filename = string.Empty;
	public string extension = string.Empty;
	public string description = string.Empty;
	public string csmodel = string.Empty;
	public bool iscsx;
	public bool secure;
}
