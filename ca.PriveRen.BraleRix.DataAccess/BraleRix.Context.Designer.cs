namespace ca.PriveRen.BraleRix.DataAccess {
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Core.Objects;
    using System.Data.Entity.Infrastructure;

    public partial class BraleRixEntities : DbContext
    {
        public BraleRixEntities()
            : base("name=BraleRixEntities")
        {
        }

        public BraleRixEntities(string nameOrConnectionString)
            : base(nameOrConnectionString)
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }

        public DbSet<Address> Addresses { get; set; }
        public DbSet<aspnet_Applications> aspnet_Applications { get; set; }
        public DbSet<aspnet_Membership> aspnet_Membership { get; set; }
        public DbSet<aspnet_Paths> aspnet_Paths { get; set; }
        public DbSet<aspnet_PersonalizationAllUsers> aspnet_PersonalizationAllUsers { get; set; }
        public DbSet<aspnet_PersonalizationPerUser> aspnet_PersonalizationPerUser { get; set; }
        public DbSet<aspnet_Profile> aspnet_Profile { get; set; }
        public DbSet<aspnet_Roles> aspnet_Roles { get; set; }
        public DbSet<aspnet_SchemaVersions> aspnet_SchemaVersions { get; set; }
        public DbSet<aspnet_Users> aspnet_Users { get; set; }
        public DbSet<aspnet_WebEvent_Events> aspnet_WebEvent_Events { get; set; }
        public DbSet<Bin> Bins { get; set; }
        public DbSet<Category> Categories { get; set; }
        public DbSet<Client> Clients { get; set; }
        public DbSet<Contact> Contacts { get; set; }
        public DbSet<Disease> Diseases { get; set; }
        public DbSet<DrawingLine> DrawingLines { get; set; }
        public DbSet<Fertilizer> Fertilizers { get; set; }
        public DbSet<FParentLineTrim> FParentLineTrims { get; set; }
        public DbSet<GrossSeedWeight> GrossSeedWeights { get; set; }
        public DbSet<Hectar> Hectars { get; set; }
        public DbSet<HerbicideDrift> HerbicideDrifts { get; set; }
        public DbSet<Honey> Honeys { get; set; }
        public DbSet<Insect> Insects { get; set; }
        public DbSet<Isolation> Isolations { get; set; }
        public DbSet<LastCanolaCrop> LastCanolaCrops { get; set; }
        public DbSet<Leafcutter> Leafcutters { get; set; }
        public DbSet<Mailing> Mailings { get; set; }
        public DbSet<MoistureCondition> MoistureConditions { get; set; }
        public DbSet<MParentLineTrim> MParentLineTrims { get; set; }
        public DbSet<Other> Other { get; set; }
        public DbSet<Pesticide> Pesticides { get; set; }
        public DbSet<Physical> Physicals { get; set; }
        public DbSet<Placemark> Placemarks { get; set; }
        public DbSet<PlantConfiguration> PlantConfigurations { get; set; }
        public DbSet<Point> Points { get; set; }
        public DbSet<PollinatorPlacement> PollinatorPlacements { get; set; }
        public DbSet<PollinatorRemoval> PollinatorRemovals { get; set; }
        public DbSet<PreWeed> PreWeeds { get; set; }
        public DbSet<Product> Products { get; set; }
        public DbSet<RecordScout> RecordScouts { get; set; }
        public DbSet<Report> Reports { get; set; }
        public DbSet<RogueingOT> RogueingOTs { get; set; }
        public DbSet<Rogueing> Rogueings { get; set; }
        public DbSet<RogueingVolunteerCanola> RogueingVolunteerCanolas { get; set; }
        public DbSet<RogueingWeed> RogueingWeeds { get; set; }
        public DbSet<Rotation> Rotations { get; set; }
        public DbSet<ScoutBundleMap> ScoutBundleMaps { get; set; }
        public DbSet<ScoutBundle> ScoutBundles { get; set; }
        public DbSet<Scout> Scouts { get; set; }
        public DbSet<SeedBedCondition> SeedBedConditions { get; set; }
        public DbSet<Soil> Soils { get; set; }
        public DbSet<SplitPlantDate> SplitPlantDates { get; set; }
        public DbSet<Stand> Stands { get; set; }
        public DbSet<Tent> Tents { get; set; }
        public DbSet<TrackLog> TrackLogs { get; set; }
        public DbSet<Value> Values { get; set; }
        public DbSet<VolunteerCount> VolunteerCounts { get; set; }
        public DbSet<Weed> Weeds { get; set; }
        public DbSet<DbSetting> DbSettings { get; set; }
        public DbSet<sysdiagram> sysdiagrams { get; set; }
        public DbSet<Photo> Photos { get; set; }

        public virtual ObjectResult<Nullable<int>> CleanRecordData(Nullable<int> reportId)
        {
            var reportIdParameter = reportId.HasValue ?
                new ObjectParameter("reportId", reportId) :
                new ObjectParameter("reportId", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<Nullable<int>>("CleanRecordData", reportIdParameter);
        }
    }
}
