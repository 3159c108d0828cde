using Autodesk.AutoCAD;

namespace DWGbasedBlockBibo.ToolMain
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using Autodesk.AutoCAD.Runtime;

    /// <summary>
    /// Strongly typed access to the "commands" resource table, which holds the command names and
    /// descriptions.
    /// </summary>
    [CompilerGenerated, GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), DebuggerNonUserCode]
    public class commands
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        /// <summary>
        /// The constructor is internal, so the class is used only through its static members.
        /// </summary>
        internal commands()
        {
        }

        /// <summary>
        /// The ResourceManager is created on first use and then reused. Creation is not locked, so
        /// concurrent first calls may each build one.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    ResourceManager manager = new ResourceManager("DWGbasedBlockBibo.ToolMain.commands", typeof(commands).Assembly);
                    resourceMan = manager;
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// When this is null, lookups use the current UI culture. Setting it changes every string
        /// returned below.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        /// <summary>
        /// This value is also used as the palette set name in Tool.DT_BlockBasedBibo.
        /// </summary>
        public static string cmdDWGbasedBlockBibo
        {
            get
            {
                return ResourceManager.GetString("cmdDWGbasedBlockBibo", resourceCulture);
            }
        }

        public static string cmdDWGbasedBlockBibo_Description
        {
            get
            {
                return ResourceManager.GetString("cmdDWGbasedBlockBibo_Description", resourceCulture);
            }
        }

        public static string cmdDWGbasedBlockBiboBatch
        {
            get
            {
                return ResourceManager.GetString("cmdDWGbasedBlockBiboBatch", resourceCulture);
            }
        }

        public static string cmdDWGbasedBlockBiboBatch_Description
        {
            get
            {
                return ResourceManager.GetString("cmdDWGbasedBlockBiboBatch_Description", resourceCulture);
            }
        }

        public static string cmdDWGbasedBlockBiboCreateImages
        {
            get
            {
                return ResourceManager.GetString("cmdDWGbasedBlockBiboCreateImages", resourceCulture);
            }
        }

        public static string cmdDWGbasedBlockBiboCreateImages_desc
        {
            get
            {
                return ResourceManager.GetString("cmdDWGbasedBlockBiboCreateImages_desc", resourceCulture);
            }
        }

        public static string cmdDWGbasedBlockBiboStandardConfig
        {
            get
            {
                return ResourceManager.GetString("cmdDWGbasedBlockBiboStandardConfig", resourceCulture);
            }
        }

        public static string cmdDWGbasedBlockBiboStandardConfig_Description
        {
            get
            {
                return ResourceManager.GetString("cmdDWGbasedBlockBiboStandardConfig_Description", resourceCulture);
            }
        }

        public static string cmdDWGbasedBlockBiboUnregister
        {
            get
            {
                return ResourceManager.GetString("cmdDWGbasedBlockBiboUnregister", resourceCulture);
            }
        }

        public static string cmdDWGbasedBlockBiboUnregister_Description
        {
            get
            {
                return ResourceManager.GetString("cmdDWGbasedBlockBiboUnregister_Description", resourceCulture);
            }
        }
    }
}
