/*
 * Attribute that stores a path and an extension at construction and exposes both only through
 * read-only properties.
 */
using System;
using System.IO;

public class EnumResourceConfig : System.Attribute 
{
    private string _path;
    private string _extension;

    public EnumResourceConfig( string path, string extension) 
    {
        _path = path;
        _extension = extension;
    }

    public string Extension
    {
        get { return _extension; }
    }
    public string Path
    {
        get { return _path; }
    }
}
