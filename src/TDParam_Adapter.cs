/*
 * Base for parameter objects whose location is kept as a directory plus file name; Path joins and
 * splits them, and Load and Save pass that combined path and the object itself to SaveToXmlHepler.
 */
using System.IO;
using System.ComponentModel;

namespace Misc
{
    public abstract class TDParam_Adapter : ITDParam
    {
        [Browsable(false)]
        public virtual string FileName
        { 
            get; 
            set;
        }

        [Browsable(false)]
        public virtual string DirectoryName
        { 
            get; 
            set;
        }

        [Browsable(false)]
        public virtual string Path
        {
            get
            {
                // With no directory, Path is the bare file name, resolved against the working
                // directory.
                if (string.IsNullOrEmpty(DirectoryName))
                    return FileName;
                else
                    return System.IO.Path.Combine(DirectoryName, FileName);
            }
            set
            {
                DirectoryName = System.IO.Path.GetDirectoryName(value);
                FileName = System.IO.Path.GetFileName(value);
            }
        }

        public virtual bool Load(string name)
        {
            // A null name keeps the current location; a non-null one replaces only FileName, so it
            // joins the existing directory.
            if (name != null)
                FileName = name;
            return SaveToXmlHepler.Load(Path, this);
        }

        public virtual bool Save(string name)
        {
            if(name != null)
                FileName = name;
            return SaveToXmlHepler.Save(Path, this);
        }
    }


}
