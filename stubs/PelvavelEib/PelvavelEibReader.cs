// Stands in for the external assembly PelvavelEibReader: the EIB (KNX) project data model over an SQL
// Server LocalDB database (Entity Framework), with the entities and members 025's EIB tools use.
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace PelvavelEibReader
{
    public class EIB_ModelContainer : DbContext
    {
        public EIB_ModelContainer(string connectionString) : base(connectionString) { }
        public DbSet<Setting> Settings { get; set; }
        public DbSet<Gerät> Gerät { get; set; }
        public DbSet<Produkt> Produkt { get; set; }
    }

    public class Setting
    {
        public int Id { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
    }

    public class Hersteller
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    public class Produkt
    {
        public int Id { get; set; }
        public string Bezeichnung { get; set; }
        public string Bestellnummer { get; set; }
        public string CADBlockName { get; set; }
        public virtual Hersteller Hersteller { get; set; }
    }

    public class Gerät
    {
        public int Id { get; set; }
        public string Zählnummer { get; set; }
        public string Applikationsprogramm { get; set; }
        public bool UVGerät { get; set; }
        public bool InGrundriss { get; set; }
        public bool InSchema { get; set; }
        public virtual Produkt Produkt { get; set; }
        public virtual Raum Raum { get; set; }
        public virtual Verteiler Verteiler { get; set; }
    }

    public class Gebäude
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public virtual ICollection<Etage> Etage { get; set; }
    }

    public class Etage
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public virtual Gebäude Gebäude { get; set; }
        public virtual ICollection<Raum> Raum { get; set; }
    }

    public class Raum
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Nummer { get; set; }
        public virtual Etage Etage { get; set; }
        public virtual ICollection<Gerät> Gerät { get; set; }
    }

    public class Stromkreis
    {
        public int Id { get; set; }
        public string Nummer { get; set; }
        public virtual ICollection<Verteiler> Verteiler { get; set; }
        /// <summary>The distributors fed directly by the circuit, by number.</summary>
        public IEnumerable<object> HauptverteilerSortiert => Verteiler.Where(v => v.Hauptverteiler == null).OrderBy(v => v.Nummer);
    }

    public class Verteiler
    {
        public int Id { get; set; }
        public string Nummer { get; set; }
        public virtual Stromkreis Stromkreis { get; set; }
        public virtual Etage Etage { get; set; }
        public virtual Verteiler Hauptverteiler { get; set; }
        public virtual ICollection<Verteiler> Unterverteiler { get; set; }
        public virtual ICollection<Gerät> Gerät { get; set; }
        public IEnumerable<object> UnterverteilerSortiert => Unterverteiler.OrderBy(v => v.Nummer);
    }
}
