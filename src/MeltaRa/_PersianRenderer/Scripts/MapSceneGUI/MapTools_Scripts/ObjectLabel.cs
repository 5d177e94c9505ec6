/*
 * Holds an object's display name. primaryLabel returns the translated term when a translation
 * frame is set, and defaultLabel otherwise; defaultLabel can also be built from the GameObject
 * name.
 */
using UnityEngine;

public class ObjectLabel : MonoBehaviour {

	public int translationFrame = -1;
	public string defaultLabel = string.Empty;
	CSTerm myTerm;
	
	public string primaryLabel
	{
		get
		{
			if(translationFrame < 0)
			{
				return defaultLabel;
			}
			else
			{
				return myTerm.GetCurrentTerm();
			}
		}
	}
	
	public bool SetLabelFromTranslationFrame(int frame)
	{
		if(frame<0){return false;}
		CSTerm t = CSTermManager.GetTermByFrame(frame);
		if(t==null){return false;}
		
		myTerm = t;
		translationFrame = frame;
		defaultLabel = myTerm.defaultLabel;
		return true;
	}
	
	public void SetLabelFromGOName()
	{
		string newName = string.Empty;
		char c;
		// Builds spaced title case by ASCII range. Digits are dropped, other punctuation becomes a
		// single space, and a lowercase letter at the start or after a space is capitalised. Codes
		// 123 and above are dropped, so "tank_01B" gives "Tank B".
		for(int i=0;i<gameObject.name.Length;i++)
		{
			c = gameObject.name[i];
			int z = System.Convert.ToInt32(c);
			if(z<48) // _, etc
			{
				if(newName.Length>0 && newName[newName.Length-1]!=' ')
					newName+=" ";
			}
			else if(z<58) // numbers
			{
				continue;
			}
			else if(z<65) // ;, etc
			{
				if(newName.Length>0 && newName[newName.Length-1]!=' ')
					newName+=" ";
			}
			else if(z<91) // AB
			{
				newName+=c;
			}
			else if(z<97) // [],^,
			{
				if(newName.Length>0 && newName[newName.Length-1]!=' ')
					newName+=" ";
			}
			else if(z<123) // az
			{
				if(newName.Length==0)
				{
					newName+=c.ToString().ToUpper();					
				}
				else if(newName[newName.Length-1]==' ')
				{
					newName+=c.ToString().ToUpper();
				}
				else
				{
					newName+=c;
				}
			}
		}
		
		string trimmedName = newName.Trim();
		defaultLabel = trimmedName;
		translationFrame = -1;
	}
}
