/*
 * Holds one download request's settings as a value type, with an OnLoadFinish callback receiving
 * the WWW, its error kind and the info.
 */
using UnityEngine;
using System;

public delegate void OnLoadFinish(WWW component, WWWErrorType error, DownloadInfo info);

public struct DownloadInfo
{
    public bool FromInternet;
    public int Priority;
    public int Version;
    public String RootPath;
    public OnLoadFinish OnLoaded;
    public String FileName;
    public int Flag;
}
