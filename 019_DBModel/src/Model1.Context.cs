/*
 * Defines the Entity Framework ObjectContext for the DB model, with eight entity sets from
 * Licenses to Users. Each set is created on first access and cached for the lifetime of the
 * context instance. The three constructors differ only in where the connection comes from. The
 * AddTo methods put a new entity into its named set as Added, ready for SaveChanges.
 */
namespace DBModel
{
    using System.Data.Objects;
    using System.Data.EntityClient;
    
    public class DBContainer : ObjectContext
    {
        /// <summary>
        /// "name=DBContainer" takes the connection string of that name from the application
        /// configuration, and "DBContainer" is the default container name for entity set lookups.
        /// </summary>
        public DBContainer()
            : base("name=DBContainer", "DBContainer")
        {
            // With lazy loading on, navigation properties are loaded from the database the first
            // time they are read.
            ContextOptions.LazyLoadingEnabled = true;
        }
    
        /// <summary>
        /// Takes a full entity connection string instead of a configuration name.
        /// </summary>
        public DBContainer(string connectionString)
            : base(connectionString, "DBContainer")
        {
            ContextOptions.LazyLoadingEnabled = true;
        }
    
        /// <summary>
        /// Uses an existing EntityConnection, for example one shared with other code.
        /// </summary>
        public DBContainer(EntityConnection connection)
            : base(connection, "DBContainer")
        {
            ContextOptions.LazyLoadingEnabled = true;
        }
    
        private ObjectSet<License> _Licenses;
    
        public ObjectSet<License> Licenses
        {
            get
            {
                // The set is created once per context, so repeated reads return the same ObjectSet
                // instance.
                if ((_Licenses == null))
                {
                    _Licenses = base.CreateObjectSet<License>("Licenses");
                }
                return _Licenses;
            }
        }
    
        private ObjectSet<Machine> _Machines;
    
        public ObjectSet<Machine> Machines
        {
            get
            {
                if ((_Machines == null))
                {
                    _Machines = base.CreateObjectSet<Machine>("Machines");
                }
                return _Machines;
            }
        }
    
        private ObjectSet<Tool> _Tools;
    
        public ObjectSet<Tool> Tools
        {
            get
            {
                if ((_Tools == null))
                {
                    _Tools = base.CreateObjectSet<Tool>("Tools");
                }
                return _Tools;
            }
        }
    
        private ObjectSet<Company> _Companies;
    
        public ObjectSet<Company> Companies
        {
            get
            {
                if ((_Companies == null))
                {
                    _Companies = base.CreateObjectSet<Company>("Companies");
                }
                return _Companies;
            }
        }
    
        private ObjectSet<AcadVersion> _AcadVersions;
    
        public ObjectSet<AcadVersion> AcadVersions
        {
            get
            {
                if ((_AcadVersions == null))
                {
                    _AcadVersions = base.CreateObjectSet<AcadVersion>("AcadVersions");
                }
                return _AcadVersions;
            }
        }
    
        private ObjectSet<LicenseType> _LicenseTypes;
    
        public ObjectSet<LicenseType> LicenseTypes
        {
            get
            {
                if ((_LicenseTypes == null))
                {
                    _LicenseTypes = base.CreateObjectSet<LicenseType>("LicenseTypes");
                }
                return _LicenseTypes;
            }
        }
    
        private ObjectSet<Domain> _Domains;
    
        public ObjectSet<Domain> Domains
        {
            get
            {
                if ((_Domains == null))
                {
                    _Domains = base.CreateObjectSet<Domain>("Domains");
                }
                return _Domains;
            }
        }
    
        private ObjectSet<User> _Users;
    
        public ObjectSet<User> Users
        {
            get
            {
                if ((_Users == null))
                {
                    _Users = base.CreateObjectSet<User>("Users");
                }
                return _Users;
            }
        }

        /// <summary>
        /// Each AddTo method does the same as calling AddObject on the matching set property; the
        /// string must match the entity set name exactly.
        /// </summary>
        public void AddToLicenses(License license)
        {
            base.AddObject("Licenses", license);
        }

        public void AddToMachines(Machine machine)
        {
            base.AddObject("Machines", machine);
        }

        public void AddToTools(Tool tool)
        {
            base.AddObject("Tools", tool);
        }

        public void AddToCompanies(Company company)
        {
            base.AddObject("Companies", company);
        }

        public void AddToAcadVersions(AcadVersion acadVersion)
        {
            base.AddObject("AcadVersions", acadVersion);
        }

        public void AddToLicenseTypes(LicenseType licenseType)
        {
            base.AddObject("LicenseTypes", licenseType);
        }

        public void AddToDomains(Domain domain)
        {
            base.AddObject("Domains", domain);
        }

        public void AddToUsers(User user)
        {
            base.AddObject("Users", user);
        }
    }
}
