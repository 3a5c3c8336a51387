/*
 * Holds one manifest entry filled by the XML reader: file name, relative path, version string,
 * server modification date and download length in bytes.
 */
using System;
using System.Security.Cryptography;

namespace UpdateCheck
{
    public class UpdateViewModel
    {
        public String name
        {
            get;
            set;
        }
        public String path
        {
            get;
            set;
        }
        public String Version
        {
            get;
            set;
        }

        public DateTime ModDate
        {
            get;
            set;
        }
        public int length
        {
            get;
            set;
        }
    }
}
