/*
 * Picks a language suffix once, from the device's system language, then loads text assets from
 * Resources by appending that suffix to a base name, through one lazily created shared instance.
 */
using UnityEngine;

public class LocalizationManager {
	LocalizationManager()
	{
		if (Application.systemLanguage == SystemLanguage.Russian) {
			LanguageCode = "Ru";
		} else {
			LanguageCode = "En";
		}
	}

	static LocalizationManager instance;
	public static LocalizationManager Instance
	{
		get
		{
			if(instance == null)
			{
				instance = new LocalizationManager();                
			}
			return instance;
		}
	}
	public string LanguageCode
	{
		get;
		private set;
	}
	
	string LocalizeResourceName(string resourceName)
	{
		// For example, "Help" becomes "HelpRu" on a Russian system and "HelpEn" on any other.
		return resourceName + LanguageCode;
	}
	public TextAsset LoadResource(string resourceName)
	{
		return Resources.Load(LocalizeResourceName(resourceName), typeof(TextAsset)) as TextAsset;
	}
}
