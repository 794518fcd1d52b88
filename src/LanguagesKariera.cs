/*
 * Start reads the tagged lines of the selected language file into TextString, as Languages does.
 * It then joins them into pages of five newline-ended lines in TextKariera, marks entry 273 with a
 * leading "2", and disables itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class LanguagesKariera : MonoBehaviour
{
	private TextAsset FileName;

	public StreamReader file;

	public string IDLoad;

	public List<TextAsset> LanguagesFile;

	public List<string> TextString;

	public List<string> TextKariera;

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
		int index = 0;
		int linesOnPage = 0;
		// Twelve lines become pages of 5, 5 and 2. At the sixth line linesOnPage reaches 5, so the
		// page is flushed and the counter restarts at 0, becoming 1 after the increment.
		while (index < this.TextString.Count)
		{
			if (linesOnPage < 5)
			{
				this.StaticText = this.StaticText + this.TextString[index] + "\n";
			}
			else
			{
				this.TextKariera.Add(string.Empty + this.StaticText);
				this.StaticText = string.Empty;
				this.StaticText = this.StaticText + this.TextString[index] + "\n";
				linesOnPage = 0;
			}
			index++;
			linesOnPage++;
		}
		// The final partial page is added here, even when it holds fewer than five lines.
		this.TextKariera.Add(string.Empty + this.StaticText);
		// This needs at least 274 matching lines. The mark is added after paging, so the
		// TextKariera pages keep the unmarked text.
		this.TextString[273] = "2" + this.TextString[273];
		base.enabled = false;
	}
}
