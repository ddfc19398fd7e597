/*
 * Reads and writes the order-list parts of the user configuration: copy-column sets, recent
 * highlight colors and the tree of parent-order color updaters. Copy-column sets are stored as
 * child entries holding a Name and a semicolon-joined Columns string. When the key is absent,
 * built-in defaults are used instead. Parent-order updaters load into the composite updater held
 * by Orders.DirOrdDataManager. Saving walks that updater collection recursively, so the saved
 * layout matches what loading expects. Any config value update only marks the config as pending
 * save.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using LorraLin.Common;
using LorraLin.Common.Config;
using LorraLin.Common.Containers;
using LorraLin.Fix;
using LorraLin.Interface.Core.Orders;
using LorraLin.Logging;
using LorraLin.ClientServer;
using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core
{
    public partial class UserConfigSet : IConfigSet
    {
        /// <summary>
        /// Explicit values fix each mode's integer. Undefined is 4 here but 0 in
        /// AccountDisplayModes, so the two enums cannot be compared by number.
        /// </summary>
        public enum CodeDisplayModes
        {
            NameBeforeCode = 0,
            CodeBeforeName = 1,
            CodeOnly = 2,
            NameOnly = 3,
            Undefined = 4
        }

        public enum DaysType
        {
            WorkDays,
            Continuous
        }

        public enum AccountDisplayModes
        {
            Undefined = 0,
            NameBeforeAccount = 1,
            AccountBeforeName = 2,
            AccountOnly = 3,
            NameOnly = 4,
            NoListing = 5
        }

        /// <summary>
        /// LoadCopyColumns returns null only when the key yields no configs, so the defaults below
        /// apply only then. The two default sets differ only by colClientAccount, which sits just
        /// before colOrderId in the second.
        /// </summary>
        private void LoadParentOrdersCopyColumns()
        {
            _parentOrdersCopyColumns = LoadCopyColumns("//Configuration/Orders/CopyColumns/ParentOrders");

            if (_parentOrdersCopyColumns == null)
            {
                List<CopyColumnSet> cols = new List<CopyColumnSet>();

                CopyColumnSet set = new CopyColumnSet();
                set.ColumnNames.Add("colSymbol");
                set.ColumnNames.Add("colSide");
                set.ColumnNames.Add("colLeavesQty");
                set.ColumnNames.Add("colOrderId");
                cols.Add(set);

                set = new CopyColumnSet();
                set.ColumnNames.Add("colSymbol");
                set.ColumnNames.Add("colSide");
                set.ColumnNames.Add("colLeavesQty");
                set.ColumnNames.Add("colClientAccount");
                set.ColumnNames.Add("colOrderId");
                cols.Add(set);

                _parentOrdersCopyColumns = cols;
            }
        }

        /// <summary>
        /// Each child config becomes one set. "colSymbol;colSide" gives two names, a missing
        /// Columns value gives a set with no names, and a missing Name stays null. String.Split
        /// keeps empty entries, so "a;;b" yields three names, one of them empty.
        /// </summary>
        private IList<CopyColumnSet> LoadCopyColumns(string key)
        {
            IEnumerable<IConfig> configs = _config.BuildConfigsForKeysIn(key, true);

            if (configs == null)
            {
                return null;
            }

            IList<CopyColumnSet> results = new List<CopyColumnSet>();

            foreach (IConfig cfg in configs)
            {
                CopyColumnSet set = new CopyColumnSet();
                set.Name = cfg.GetString("Name", null);
                string columns = cfg.GetString("Columns", null);

                if (columns != null)
                {
                    set.ColumnNames.AddRange(columns.Split(';'));
                }

                results.Add(set);
            }
            return results;
        }

        /// <summary>
        /// Each configured entry is parsed by HighlightInfo.Read in stored order. With no
        /// configured entries, eleven built-in color pairs are used instead. An exception is logged
        /// and leaves _voHighlightInfos as it was before the call.
        /// </summary>
        private void LoadVoHighInfos()
        {
            try 
            {
                var configs = _config.BuildConfigsForKeysIn("//Configuration/Highlight/Recents", true);

                if (configs != null)
                {
                    var highs = new List<HighlightInfo>();
                    foreach (var config in configs)
                    {
                        highs.Add(HighlightInfo.Read(config));
                    }
                    _voHighlightInfos = highs;
                }
                else
                {
                    var defaultHighInfos = new List<HighlightInfo>();
                    defaultHighInfos.Add(new HighlightInfo(Color.Crimson, Color.White));
                    defaultHighInfos.Add(new HighlightInfo(Color.OrangeRed, Color.White));
                    defaultHighInfos.Add(new HighlightInfo(Color.Tomato, Color.White));

                    defaultHighInfos.Add(new HighlightInfo(Color.Gold, Color.Black));
                    defaultHighInfos.Add(new HighlightInfo(Color.DarkSeaGreen, Color.Black));
                    defaultHighInfos.Add(new HighlightInfo(Color.LightGreen, Color.Black));
                    defaultHighInfos.Add(new HighlightInfo(Color.Lime, Color.Black));
                    defaultHighInfos.Add(new HighlightInfo(Color.LimeGreen, Color.Black));

                    defaultHighInfos.Add(new HighlightInfo(Color.Turquoise, Color.Black));
                    defaultHighInfos.Add(new HighlightInfo(Color.DeepSkyBlue, Color.Black));
                    defaultHighInfos.Add(new HighlightInfo(Color.DodgerBlue, Color.White));

                    _voHighlightInfos = defaultHighInfos;
                }
            }
            catch (Exception e)
            {
                Log.Exception("Error loading Robot Order highlight information", e);
            }
        }

        private void SaveVoListCopyColumns()
        {
            SaveCopyColumns("//Configuration/Orders/CopyColumns/Robot", _voListCopyColumns);
        }

        private void SaveRoListCopyColumns()
        {
            SaveCopyColumns("//Configuration/Orders/CopyColumns/SentOrders", _roListCopyColumns);
        }

        private void SaveReportCopyColumns()
        {
            SaveCopyColumns("//Configuration/Report/CopyColumns", _reportCopyColumns);
        }

        /// <summary>
        /// The key matches the one read by LoadParentOrdersCopyColumns, so a saved list replaces
        /// the built-in defaults on the next load.
        /// </summary>
        private void SaveParentOrdersCopyColumns()
        {
            SaveCopyColumns("//Configuration/Orders/CopyColumns/ParentOrders", _parentOrdersCopyColumns);
        }

        /// <summary>
        /// Clearing the key first means sets removed from the list do not survive the save. Each
        /// set then gets its own ColumnSet entry.
        /// </summary>
        private void SaveCopyColumns(string key, IList<CopyColumnSet> columns)
        {
            _config.ClearKey(key);

            foreach (CopyColumnSet set in columns)
            {
                IConfig cfg = _config.BuildConfigForKey(key + "/ColumnSet", true, true, true);

                // Name is written only when present, so loading reads an unnamed set back as null.
                if (set.Name != null)
                {
                    cfg.SetString("Name", set.Name);
                }

                // The ';' separator must match the Split in LoadCopyColumns for names to
                // round-trip.
                cfg.SetString("Columns", Print.PrintEnumerable(set.ColumnNames, ";"));
            }
        }

        /// <summary>
        /// The dictionary is created on first use. An existing entry is never overwritten, so a
        /// value the user already stored wins over the default.
        /// </summary>
        private void SetCustomBoolDefault(SoundSetting setting, string name, bool defaultValue)
        {
            if (setting.CustomBools == null)
            {
                setting.CustomBools = new Dictionary<string, bool>();
            }
            if (!setting.CustomBools.ContainsKey(name))
            {
                setting.CustomBools.Add(name, defaultValue);
            }
        }

        /// <summary>
        /// Sender, key and value are ignored; any change only flags the config for saving.
        /// </summary>
        private void OnConfigValueUpdated(object sender, string key, string value)
        {
            OnModified();
        }

        private void OnModified()
        {
            _config.PendingSave = true;
        }

        /// <summary>
        /// This reads from the config passed in rather than from _config.
        /// </summary>
        private void LoadParentOrdersConfig(XmlConfig config)
        {
            var parentOrdersUpdaters = config.BuildConfigForKey("//Configuration/Orders/Parent/BiOrderUpdaters", true);

            if (parentOrdersUpdaters != null)
            {
                LoadParentOrderUpdaters(parentOrdersUpdaters);
            }
        }

        /// <summary>
        /// Each direct child's key name selects the updater type. Unknown names are logged and
        /// skipped.
        /// </summary>
        private void LoadParentOrderUpdaters(IConfig updatersConfig)
        {
              var updaters = updatersConfig.BuildConfigsForKeysIn(null, false);
                    foreach (var config in updaters)
                    {
                        string updaterName = config.KeyName;
                        switch (updaterName)
                        {
                            case "CompositeColorUpdater":
                                // The composite updater is shared, so its columns and child
                                // updaters are cleared first. A reload then replaces them instead
                                // of appending to them.
                                var ccu = Orders.DirOrdDataManager.GetOrCreateCompositeSymbolSideColorUpdater();
                                ccu.ClearColumns.Clear();
                                ccu.Updaters.Clear();

                                // A missing ClearColumns value is the empty string, and
                                // "".Split(',') returns one empty string. That case still adds a
                                // single empty column name.
                                string clearColumnNames = config.GetString(null, "ClearColumns", "");
                                foreach (var clearColumnName in clearColumnNames.Split(','))
                                {
                                    ccu.ClearColumns.Add(clearColumnName);
                                }

                                LoadParentOrderUpdaters(config.BuildConfigsForKeysIn(null, false), ccu);
                                break;
                            default:
                                Log.Error("Unknown BiOrderUpdater type '{0}'", config.KeyName);
                                break;
                        }
                    }
        }

        /// <summary>
        /// Only UiOrderColorUpdater children are built. Any other key falls through the switch
        /// silently, without a log entry.
        /// </summary>
        private void LoadParentOrderUpdaters(IEnumerable<IConfig> configs, Orders.CompositeColorUpdater ccu)
        {
            foreach (var config in configs)
            {
                string updaterName = config.KeyName;
                switch (updaterName)
                {
                    case "UiOrderColorUpdater":
                        //Load Color
                        string hexColor = config.GetString(null, "Color", null);
                        UiOrderColorUpdater updater = new UiOrderColorUpdater();
						// A missing Color leaves the updater Transparent. A missing Side falls
						// back to default(Side).
						if (hexColor != null)
						{
							updater.Color = ColorUtils.FromHex(hexColor);
						}
						else
						{
							updater.Color = Color.Transparent;
						}
						
                        updater.Side = config.GetEnum(null, "Side", default(Side));
                        // As with ClearColumns, an absent Symbols value adds one empty symbol.
                        foreach (var symbol in config.GetString(null, "Symbols", "").Split(','))
                        {
                            updater.Symbols.Add(symbol);
                        }
                        ccu.Updaters.Add(updater);
                        break;
                }
            }
        }

        private void SaveParentOrdersConfig()
        {
            try
            {
                var updaters = Orders.DirOrdDataManager.BiOrderUpdaters.StaticList;
                // With no updaters, the whole key is removed rather than left holding stale
                // entries.
                if(updaters == null || updaters.Count == 0)
                {
                    _config.ClearKey("//Configuration/Orders/Parent/BiOrderUpdaters");
                    return;
                }

                // ClearChildren drops previously saved updaters before the current list is
                // written.
                IConfig updatersConfig = _config.BuildConfigForKey("//Configuration/Orders/Parent/BiOrderUpdaters", true, true);
                    updatersConfig.ClearChildren();

                    SaveOrderUpdaters(updatersConfig, updaters);
            }
            catch (Exception e)
            {
                Log.Exception("Error saving BiOrderUpdaters", e);
            }
        }

        /// <summary>
        /// Composite updaters are written as a CompositeColorUpdater entry holding ClearColumns.
        /// Their children are then written beneath that entry by recursion, which mirrors the
        /// nesting that LoadParentOrderUpdaters reads.
        /// </summary>
        private void SaveOrderUpdaters(IConfig config, ICollection<IUiOrderUpdater> updaters)
        {
            foreach (var updater in updaters)
            {
                var ccu = updater as CompositeColorUpdater;
                if (ccu != null)
                {
                    IConfig subConfig = config.BuildConfigForKey(nameof(CompositeColorUpdater), true, true, false);
                    subConfig.SetEnum(null, "ClearColumns", Print.PrintEnumerable(ccu.ClearColumns, ","));
                    SaveOrderUpdaters(subConfig, ccu.Updaters);
                    continue;
                }
                var ucu = updater as UiOrderColorUpdater;
                if (ucu != null)
                {
                    IConfig subConfig = config.BuildConfigForKey(nameof(UiOrderColorUpdater), true, true, false);
                    // Color is stored as RGB hex, which the loader parses back with
                    // ColorUtils.FromHex.
                    subConfig.SetString(null, "Color", ColorUtils.ToRgbHex(ucu.Color));
                    subConfig.SetEnum(null, "Side", ucu.Side);
                    subConfig.SetEnum(null, "Symbols", Print.PrintEnumerable(ucu.Symbols, ","));
                    continue;
                }
                // Updaters of any other type are logged and skipped, so they are not saved.
                Log.Error("Can't save OrderUpdater, can't cast {0} to a known type: [{1}]", updater.GetType().Name, updater);
            }
        }

        /// <summary>
        /// A tag is rejected when it is null or empty, when it starts with a digit, or when any
        /// part after a '/' starts with a digit. For "Orders/2nd", '/' is at index 6 and tag[7] is
        /// '2', so it throws. Char.IsNumber also matches non-ASCII numeric characters.
        /// </summary>
        private void ThrowExceptionIfNotValidXmlTag(string tag, string place)
        {
            if (string.IsNullOrEmpty(tag))
            {
                throw new ArgumentException(string.Format("An empty value can't be used as a XML tag on '{0}'.", place));
            }
            if (Char.IsNumber(tag[0]))
            {
                throw new ArgumentException(string.Format("XML tag '{0}' can't start with number on '{1}'.", tag, place));
            }
            // Each pass resumes the search just after the previous '/', so every separator is
            // checked once.
            for (int i = tag.IndexOf('/'); i != -1; i = tag.IndexOf('/', i + 1))
            {
                // The length check lets a trailing '/' pass without indexing past the end.
                if (tag.Length > i + 1 && Char.IsNumber(tag[i + 1]))
                {
                    throw new ArgumentException(string.Format("XML tag '{0}' can't have a part starting with number on '{1}'.", tag, place));
                }
            }
        }
    }
}
