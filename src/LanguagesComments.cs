/*
 * Start reads the selected language file and keeps the lines tagged with IDLoad, as Languages
 * does, then disables itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class LanguagesComments : MonoBehaviour
{
	private TextAsset FileName;

	public StreamReader file;

	public string IDLoad;

	public List<TextAsset> LanguagesFile;

	public List<string> TextString;

	public string StaticText;

	private void Start()
	{
		this.FileName = this.LanguagesFile[PlayerPrefs.GetInt("LanguagesFile_##TT")];
		byte[] bytes = Encoding.UTF8.GetBytes(this.FileName.text);
		MemoryStream stream = new MemoryStream(bytes);
		this.file = new StreamReader(stream);
		string text;
		while ((text = this.file.ReadLine()) != null)
		{
			// TrimStart removes every leading copy of the ID character, so with IDLoad "C" the
			// line "CCx" becomes "x".
			if (text != string.Empty && text[0] != '/' && string.Empty + text[0] == this.IDLoad)
			{
				string item = text.TrimStart(new char[]
				{
					this.IDLoad[0]
				});
				// A line whose second character is '2' gets one more "2" in front. For example,
				// "C2Hi" becomes item "2Hi" and is stored as "22Hi".
				if (text[1] == '2')
				{
					this.TextString.Add("2" + item);
				}
				else
				{
					this.TextString.Add(item);
				}
			}
		}
		this.file.Close();
		base.enabled = false;
	}
}
