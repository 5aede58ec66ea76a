/*
 * Serializable containers holding a list of items, each of which names one file by string.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PreDownloadList
{
	public List<PreDownloadItem> Items = new List<PreDownloadItem>();
}

[Serializable]
public class PreDownloadItem
{
	public string File = string.Empty;
}
