/*
 * Per-file entry of the version list; ResItem.GetVersion reads Md5 as the bundle cache version.
 */
using UnityEngine;

namespace Assets.Scripts.Core.Load
{
    public class ResInfo
    {
        public string Name;
        public int Size;
        public int Md5;
        public ResInfo(string name, int md5, int size)
        {
            Name = name;
            Md5 = md5;
            Size = size;
        }
    }
}
