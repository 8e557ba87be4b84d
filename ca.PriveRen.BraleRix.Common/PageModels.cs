/*
 * Page-level view models for the record, scout, client, history and report screens: property bags
 * with no logic of their own. RecordListModel, ScoutListModel and ClientListModel create their
 * lists in the constructor so a new instance can be enumerated at once, while every other list and
 * dropdown here stays null until assigned. Display attributes give labels, and the ddl properties
 * hold MVC SelectListItem options for dropdowns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;

namespace ca.PriveRen.BraleRix.Common
{
    public class RecordListModel
    {
        public RecordListModel()
        {
            // Only RecordList gets a default; ddlClients and ddlCategories stay null until
            // assigned.
            RecordList = new List<RecordListItem>();
        }

        public bool IsAdmin { get; set; }
        public bool IsClient { get; set; }
        public bool Archived { get; set; }
        public List<RecordListItem> RecordList { get; set; }
        public List<SelectListItem> ddlClients { get; set; }
        public List<SelectListItem> ddlCategories { get; set; }
    }

    public class RecordListItem
    {
        /// <summary>
        /// Rows carry two keys: the int RecordId and the SeedLotId Guid that the list-item entities
        /// point at.
        /// </summary>
        public int RecordId { get; set; }
        public Guid SeedLotId { get; set; }
        /// <summary>
        /// Nullable: null when the lot has no parent, rather than Guid.Empty.
        /// </summary>
        public Guid? ParentSeedLotId { get; set; }
        [Display(Name = "Seed Lot")]
        public string SeedLot { get; set; }
        [Display(Name = "Category")]
        public string CategoryName { get; set; }
        [Display(Name = "Client")]
        public string ClientName { get; set; }
        public string Variety { get; set; }
        public bool IsArchived { get; set; }
        public DateTime CreatedDate { get; set; }
        public string CreatedBy { get; set; }
    }

    public class RecordDisplayModel
    {
        public bool IsAdmin { get; set; }
        public bool IsClient { get; set; }
        public RecordDisplayItem Record { get; set; }
    }

    public class RecordEditModel
    {
        public int RecordId { get; set; }
        public bool IsAdmin { get; set; }
        public bool IsClient { get; set; }
        /// <summary>
        /// A RecordHeaderModel, so the edit page carries the creation fields plus keys and names
        /// but none of RecordDisplayItem's observations or computed totals.
        /// </summary>
        public RecordHeaderModel Record { get; set; }
        /// <summary>
        /// No constructor default here, unlike RecordListModel, so this stays null until assigned.
        /// </summary>
        public List<RecordListItem> RecordList { get; set; }
    }

    public class RecordCreateSublotModel
    {
        public Guid SeedLotId { get; set; }
        public string SeedLot { get; set; }
        public string SubLot { get; set; }
    }

    public class CategoryListItem
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    public class ScoutListItem
    {
        public int Id { get; set; }
        [Display(Name = "Device ID")]
        public string DeviceId { get; set; }
        [Display(Name = "Scout Name")]
        public string Name { get; set; }
    }

    public class ScoutListModel
    {
        public ScoutListModel()
        {
            ScoutList = new List<ScoutListItem>();
            // Both lists start empty so a page with no scouts or bundles can still loop over them.
            ScoutBundles = new List<ScoutBundleListItem>();
        }

        public List<ScoutListItem> ScoutList { get; set; }
        public List<ScoutBundleListItem> ScoutBundles { get; set; }
        public bool Inactive { get; set; }
    }

    public class ScoutBundleListItem
    {
        public int Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// ScoutIds and Scouts are both plain strings; nothing here parses them or keeps them in
        /// step.
        /// </summary>
        public string ScoutIds { get; set; }
        public string Scouts { get; set; }
    }

    public class ClientListModel
    {
        public ClientListModel()
        {
            ClientList = new List<ClientListItem>();
        }

        public List<ClientListItem> ClientList { get; set; }
        public bool Deleted { get; set; }
    }

    public class ClientListItem
    {
        public int Id { get; set; }
        public string UserId { get; set; }
        [Display(Name = "User Name")]
        public string UserName { get; set; }
        public bool IsDeleted { get; set; }
        public DateTime CreatedDate { get; set; }
        /// <summary>
        /// Not nullable, so a client never deleted holds DateTime.MinValue unless a value is set.
        /// </summary>
        public DateTime DeletedDate { get; set; }
    }

    public class HistorySettingsModel
    {
        public string Message { get; set; }
        public int RecordId { get; set; }
        public bool IsAdmin { get; set; }
        public bool IsClient { get; set; }
        /// <summary>
        /// Date range for the history; nothing here checks that StartDate precedes EndDate.
        /// </summary>
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string SeedLot { get; set; }
        public List<ColumnModel> Columns { get; set; }
    }

    public class HistoryModel
    {
        public int RecordId { get; set; }
        public RecordHeaderModel Header { get; set; }
        public List<ColumnModel> Columns { get; set; }
        /// <summary>
        /// Full RecordDisplayItem rows, so each history entry can show the computed plant,
        /// volunteer and off-type totals.
        /// </summary>
        public List<RecordDisplayItem> Records { get; set; }
    }

    public class DataReportsModel
    {
        /// <summary>
        /// Same range fields as HistorySettingsModel, likewise unchecked.
        /// </summary>
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public List<RecordListItem> RecordList { get; set; }
        public List<SelectListItem> ddlClients { get; set; }
        public List<SelectListItem> ddlCategories { get; set; }
    }
}
