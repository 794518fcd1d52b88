/*
 * Start loads the language file whose index is stored under "LanguagesFile_##TT". It keeps each
 * line that begins with IDLoad, without that prefix, in TextString, then disables the component so
 * the work runs once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class Languages : MonoBehaviour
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
			// Lines starting with '/' are skipped. A whole IDLoad string is compared with one
			// character, so only a one-character IDLoad can match.
			if (text != string.Empty && text[0] != '/' && string.Empty + text[0] == this.IDLoad)
			{
				string item = text.TrimStart(new char[]
				{
					this.IDLoad[0]
				});
				this.TextString.Add(item);
			}
		}
		this.file.Close();
		base.enabled = false;
	}
}
