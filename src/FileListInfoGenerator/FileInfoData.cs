/*
 * Plain record describing one file: its name, relative path, hash string, version, size, priority
 * and state.
 */
using System;
namespace FileListInfoGenerator
{
	public class FileInfoData
	{
        public const string PriorityName = "Priority";//作为Xml的一个属性的名称

        public string		Name;
		public string 		RelatedPath;
		public string 		MD5;
        public int version = 0;
        public Int64	    Size;
		public int		    Priority;//0是最高级的；

        /// <summary>
        /// Records left in the Common state are kept by ResourceCenter.LoadFileList, which skips
        /// those marked Lost.
        /// </summary>
        public eFileDataState FileState = eFileDataState.Common;

        public FileInfoData()
        {
            Name = "1";
        }
	}

}
