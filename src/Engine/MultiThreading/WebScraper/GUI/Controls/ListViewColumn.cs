/*
 * Describes a list view column that several StorableListViewControl instances can share. It keeps
 * a display title and a list of the controls that use it. HasOwner, AddOwner, RemoveOwner and
 * IsNoOwners let callers tell when no control uses the column any more.
 */
using System;
using System.Collections.Generic;

namespace Engine.MultiThreading.WebScraper.GUI.Controls
{
    internal class ListViewColumn
    {
        public const string ValueColumnName = "Value";

        public string Name;
        public string Title;

        private List<StorableListViewControl> _owners;
        public List<StorableListViewControl> Owners
        {
            get { return this._owners; }
            private set { this._owners = value; }
        }

        public ListViewColumn(string resultsTabName, string columnName)
        {
            this.Name = columnName;

            // The "Value" column is titled after its tab, minus any parenthesised comment: "Price
            // (usd)" gives index 6, so the title becomes "Price-Value". With no "(" or a leading
            // one, the whole tab name is kept.
            if (columnName == ListViewColumn.ValueColumnName)
            {
                int index = resultsTabName.IndexOf("("); // find 'Item.Key' in 'Item.Key (optional comment)'
                if (index > 0)
                {
                    resultsTabName = resultsTabName.Substring(0, index).Trim();
                }

                this.Title = resultsTabName + "-" + ListViewColumn.ValueColumnName;
            }
            else
            {
                this.Title = columnName;
            }

            this.Owners = new List<StorableListViewControl>();
        }

        public bool HasOwner(StorableListViewControl owner)
        {
            return !(this.Owners.IndexOf(owner) == -1);
        }

        public void AddOwner(StorableListViewControl owner)
        {
            // Duplicates are not checked, so adding an owner twice needs two RemoveOwner calls
            // before HasOwner returns false.
            this.Owners.Add(owner);
        }

        public void RemoveOwner(StorableListViewControl owner)
        {
            this.Owners.Remove(owner);
        }

        public bool IsNoOwners()
        {
            return this.Owners.Count == 0;
        }

        #region Common

        public override string ToString()
        {
            return this.Title;
        }

        #endregion
    }
}
