using System.Data.Metadata.Edm;
using System.Data.Objects.DataClasses;

[assembly: EdmSchemaAttribute()]
#region EDM Relationship Metadata

[assembly: EdmRelationshipAttribute("DB", "ComLic", "Company", RelationshipMultiplicity.ZeroOrOne, typeof(DBModel.Company), "License", RelationshipMultiplicity.Many, typeof(DBModel.License))]
[assembly: EdmRelationshipAttribute("DB", "ToolLicense", "Tool", RelationshipMultiplicity.One, typeof(DBModel.Tool), "License", RelationshipMultiplicity.Many, typeof(DBModel.License))]
[assembly: EdmRelationshipAttribute("DB", "LicenseLicenseType", "License", RelationshipMultiplicity.One, typeof(DBModel.License), "LicenseType", RelationshipMultiplicity.ZeroOrOne, typeof(DBModel.LicenseType))]
[assembly: EdmRelationshipAttribute("DB", "LicenseTypeMachine", "LicenseType", RelationshipMultiplicity.One, typeof(DBModel.LicenseType), "Machine", RelationshipMultiplicity.Many, typeof(DBModel.Machine))]
[assembly: EdmRelationshipAttribute("DB", "CompanyLicenseDomain", "CompanyLicense", RelationshipMultiplicity.One, typeof(DBModel.CompanyLicense), "Domain", RelationshipMultiplicity.Many, typeof(DBModel.Domain))]
[assembly: EdmRelationshipAttribute("DB", "AcadVersionTool", "AcadVersion", RelationshipMultiplicity.One, typeof(DBModel.AcadVersion), "Tool", RelationshipMultiplicity.Many, typeof(DBModel.Tool))]
[assembly: EdmRelationshipAttribute("DB", "UserTool", "User", RelationshipMultiplicity.Many, typeof(DBModel.User), "Tool", RelationshipMultiplicity.Many, typeof(DBModel.Tool))]

#endregion
