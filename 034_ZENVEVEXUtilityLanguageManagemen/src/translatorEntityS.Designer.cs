using System.Data.EntityClient;
using System.Data.Objects;
using System.Data.Objects.DataClasses;

namespace ZENVEVEX.Utility.LanguageManagement
{
    #region Contexts
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    public class translatorEntities : ObjectContext
    {
        #region Constructors
    
        /// <summary>
        /// Initializes a new translatorEntities object using the connection string found in the 'translatorEntities' section of the application configuration file.
        /// </summary>
        public translatorEntities() : base("name=translatorEntities", "translatorEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }
    
        /// <summary>
        /// Initialize a new translatorEntities object.
        /// </summary>
        public translatorEntities(string connectionString) : base(connectionString, "translatorEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }
    
        /// <summary>
        /// Initialize a new translatorEntities object.
        /// </summary>
        public translatorEntities(EntityConnection connection) : base(connection, "translatorEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }
        #endregion
        #region ObjectSet Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<language> languages
        {
            get
            {
                return _languages  ?? (_languages = CreateObjectSet<language>("languages"));
            }
        }
        private ObjectSet<language> _languages;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<translation> translations
        {
            get
            {
                return _translations  ?? (_translations = CreateObjectSet<translation>("translations"));
            }
        }
        private ObjectSet<translation> _translations;

        #endregion
        #region AddTo Methods
    
        /// <summary>
        /// Deprecated Method for adding a new object to the languages EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddTolanguages(language language)
        {
            base.AddObject("languages", language);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the translations EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddTotranslations(translation translation)
        {
            base.AddObject("translations", translation);
        }

        #endregion
    }

    #endregion
    #region Entities

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="translatorModel", Name="language")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Serializable()]
    public partial class language : global::System.Data.Objects.DataClasses.EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new language object.
        /// </summary>
        /// <param name="lang">Initial value of the Lang property.</param>
        public static language Createlanguage(global::System.String lang)
        {
            return new language {Lang = lang,};
        }

        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String Description
        {
            get
            {
                return _Description;
            }
            set
            {
                OnDescriptionChanging(value);
                ReportPropertyChanging("Description");
                _Description = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Description");
                OnDescriptionChanged();
            }
        }
        private global::System.String _Description;
        private global::System.String _Lang;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String Lang
        {
            get
            {
                return _Lang;
            }
            set
            {
                if (_Lang != value)
                {
                    OnLangChanging(value);
                    ReportPropertyChanging("Lang");
                    _Lang = StructuralObject.SetValidValue(value, false);
                    ReportPropertyChanged("Lang");
                    OnLangChanged();
                }
            }
        }
    
        #endregion
        #region Partial Methods

        partial void OnDescriptionChanging(global::System.String value);
        partial void OnDescriptionChanged();
        partial void OnLangChanging(global::System.String value);
        partial void OnLangChanged();

        #endregion
    
    }

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="translatorModel", Name="translation")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Serializable()]
    public partial class translation : global::System.Data.Objects.DataClasses.EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new translation object.
        /// </summary>
        /// <param name="dE">Initial value of the DE property.</param>
        /// <param name="lang">Initial value of the lang property.</param>
        public static translation Createtranslation(global::System.String dE, global::System.String lang)
        {
            return new translation {DE = dE, lang = lang,};
        }

        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String DE
        {
            get
            {
                return _DE;
            }
            set
            {
                if (_DE != value)
                {
                    OnDEChanging(value);
                    ReportPropertyChanging("DE");
                    _DE = StructuralObject.SetValidValue(value, false);
                    ReportPropertyChanged("DE");
                    OnDEChanged();
                }
            }
        }
        private global::System.String _DE;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String lang
        {
            get
            {
                return _lang;
            }
            set
            {
                if (_lang != value)
                {
                    OnlangChanging(value);
                    ReportPropertyChanging("lang");
                    _lang = StructuralObject.SetValidValue(value, false);
                    ReportPropertyChanged("lang");
                    OnlangChanged();
                }
            }
        }
        private global::System.String _lang;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String value
        {
            get
            {
                return _value;
            }
            set
            {
                OnvalueChanging(value);
                ReportPropertyChanging("value");
                _value = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("value");
                OnvalueChanged();
            }
        }
        private global::System.String _value;
        #endregion
        #region Partial Methods

        partial void OnDEChanging(global::System.String value);
        partial void OnDEChanged();
        partial void OnlangChanging(global::System.String value);
        partial void OnlangChanged();
        partial void OnvalueChanging(global::System.String value);
        partial void OnvalueChanged();

        #endregion
    
    }

    #endregion
    
}
