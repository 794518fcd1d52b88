/*
 * Start loads the file chosen by the stored index "LanguagesFile_##TT". It collects the lines
 * prefixed by IDLoad's single character into TextString, with the prefix trimmed, then turns the
 * component off.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class LanguagesTitle : MonoBehaviour
{
	private TextAsset FileName;

	public StreamReader file;

	public string IDLoad;

	public List<TextAsset> LanguagesFile;

	public List<string> TextString;

	public int jezyk;

	private void Start()
	{
		this.FileName = this.LanguagesFile[PlayerPrefs.GetInt("LanguagesFile_##TT")];
		byte[] bytes = Encoding.UTF8.GetBytes(this.FileName.text);
		MemoryStream stream = new MemoryStream(bytes);
		this.file = new StreamReader(stream);
		string text;
		while ((text = this.file.ReadLine()) != null)
		{
			// Lines that are empty or begin with '/' are passed over before the prefix is
			// compared.
			if (text != string.Empty && text[0] != '/' && string.Empty + text[0] == this.IDLoad)
			{
				string item = text.TrimStart(new char[]
				{
					this.IDLoad[0]
				});
				// Each stored line has lost every leading copy of the ID character, not only the
				// first.
				this.TextString.Add(item);
			}
		}
		this.file.Close();
		base.enabled = false;
	}
}
