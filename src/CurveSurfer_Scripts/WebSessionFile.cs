/// <summary>
/// One entry in WebSessionDirectory: a title and the content view whose filename and extension
/// identify it.
/// </summary>
public class WebSessionFile
{
	public string Title = string.Empty;
	public CSContentView CSContentView;
}
