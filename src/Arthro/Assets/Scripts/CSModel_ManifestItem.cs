/// <summary>
/// One model manifest entry, indexed by modelName in ModelManifest.
/// </summary>
public class CSModel_ManifestItem
{
	public string modelName = string.Empty;
	public string filename = string.Empty;
}
