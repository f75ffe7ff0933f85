/*
 * Loads the Common, Font and inspector-named FairyGUI packages from Resources under UI/, then
 * binds the Localism component classes, once per component.
 */
using UnityEngine;
using FairyGUI;

public class InitUIPack : MonoBehaviour
{
	public string namePack;
	private bool Added = false;

	public InitUIPack() { }

	void Awake()
	{
		if (!Added)
		{
			// Common
			Addpackage ("Common");
			Addpackage ("Font");
			Addpackage (namePack);

			UI.Localism.LocalismBinder.BindAll();
			Added = true;
		}
	}

	void Addpackage(string packName)
	{
		UIPackage.AddPackage("UI/" + packName);
	}
}
