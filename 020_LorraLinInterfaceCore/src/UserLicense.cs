/*
 * Checks new or resumed robot orders against the limits in the user's license packages and, when
 * they don't fit, finds the package with the next higher serial that would allow them.
 * LoadPackages builds the packages lazily from DataManager.UserLicensePackages, linking each
 * package's strategy packages into parent chains through the childOf attribute, and marks the
 * package whose id equals DataManager.UserLicenseId as active. GetCountFor tallies today's order
 * items into a RobotOrderCount tree that mirrors that parent chain. GetRequiredPackageForNewOrders
 * adds each new order's items to the tally and climbs to higher packages until
 * CheckPackageForCounts passes. Init registers OnNewVo as a validator for new orders, and
 * ResetPackages drops the cached packages so the next access reads them again.
 */
using IxnoZa.Structures;
using LorraLin.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core {
	class UserLicense : IUserLicense {
		/// <summary>
		/// Packages are not read here; they load on first use through Packages, ActivePackage or
		/// the count methods.
		/// </summary>
		public UserLicense(IRegistry context) {
			_context = context;
		}

		/// <summary>
		/// Set by LoadPackages only when a package id matches DataManager.UserLicenseId, so it
		/// stays null if none matches.
		/// </summary>
		private LicensePackage _activePackage;

		/**
		 * Contains all packages by package Id.
		 */
		private Dictionary<string, LicensePackage> _packagesById;
		/// <summary>
		/// Only handed on to FrmLicensePackages when the license dialog is built.
		/// </summary>
		private IRegistry _context;
		#region IUserLicense

		/// <summary>
		/// Returns false only when the blockMethod attribute of User/Package is "silent". It
		/// returns true when there are no license details or the attribute has any other value.
		/// </summary>
		public bool ShowDialogs {
			get {
				XmlDocument userLicenseDetails = DataManager.UserLicenseDetails;
				if (userLicenseDetails != null) {
					string blockMethod = Xml.GetAttributeText(userLicenseDetails, "User/Package", "blockMethod");
					if (blockMethod == "silent") {
						return false;
					}
				}

				return true;
			}
		}

		/// <summary>
		/// Unlike ActivePackage, this does not load packages, so it returns null until something
		/// else has triggered LoadPackages.
		/// </summary>
		public string PackageName {
			get {
				if (_activePackage == null) {
					return null;
				}

				return _activePackage.PackageName;
			}
		}

		public ICollection<LicensePackage> Packages {
			get {
				if (_packagesById == null) {
					LoadPackages();
				}
				return _packagesById.Values;
			}
		}

		/// <summary>
		/// Reloads whenever the field is null. If no package matches the license id, every read
		/// parses the XML again and still returns null.
		/// </summary>
		public LicensePackage ActivePackage {
			get {
				if (_activePackage == null) {
					LoadPackages();
				}
				return _activePackage;
			}
			set {
				_activePackage = value;
			}
		}

		/// <summary>
		/// Until this runs, OnNewVo is never consulted when orders are created.
		/// </summary>
		public void Init() {
			DataManager.NewVoValidators.Add(OnNewVo);
		}

		public void ResetPackages() {
			// Will be reloaded on next usage.
			_activePackage = null;
			_packagesById = null;
		}

		/// <summary>
		/// The field is read before the overload can load packages, so the active package must
		/// already be loaded, as GetRequiredPackageForNewOrders ensures by reading ActivePackage
		/// first.
		/// </summary>
		public IStrategyPackage GetPackageForStrategy(VirtualOrder vo) {
			return GetPackageForStrategy(vo, _activePackage);
		}

		public IStrategyPackage GetPackageForStrategy(VirtualOrder vo, LicensePackage licPack) {
			if (_packagesById == null) {
				LoadPackages();
			}

			StrategyPackage strategyPackage;
			// A strategy without its own entry falls back to the package built from the "All"
			// element.
			if (!licPack.PackagesByStrategy.TryGetValue(vo.TargetStrategy, out strategyPackage)) {
				Log.Error("Strategy package '{0}' not found, using 'All'.", vo.TargetStrategy);
				strategyPackage = licPack.BasePackage;
			}
			return strategyPackage;
		}

		public RobotOrderCount GetCountFor(VirtualOrder vo) {
			List<VirtualOrderItem> orders = DataManager.GetAllTodayBaseVirtualOrderItems();
			return GetCountFor(vo, orders);
		}

		/// <summary>
		/// Items sharing a FullVirtualOrderId form one order. Only the first item seen counts as
		/// the order, and every item counts as a leg. Example: active items A, A, B give
		/// NumActiveLegs 3 and NumActive 2.
		/// </summary>
		public RobotOrderCount GetCountFor(VirtualOrder vo, IList<VirtualOrderItem> voItems) {
			RobotOrderCount count = new RobotOrderCount();

			if (_packagesById == null) {
				LoadPackages();
			}

			// Always the active package's strategy package, whatever package a caller later checks
			// these counts against.
			StrategyPackage package = (StrategyPackage)GetPackageForStrategy(vo);
			count.Package = package;

			// NumPlacedInMonth starts from the stored monthly counts, and today's placed orders
			// are added on top as items are counted.
			UpdateMonthlyCount(count);

			HashSet<string> foundOrders = new HashSet<string>();

			foreach (VirtualOrderItem voItem in voItems) {
				string voId = voItem.FullVirtualOrderId;
				bool firstLeg;
				if (!foundOrders.Contains(voId)) {
					firstLeg = true;
					foundOrders.Add(voId);
				} else {
					firstLeg = false;
				}
				IncreaseCount(voItem, count, firstLeg);
			}

			return count;
		}

		public LicensePackage GetRequiredPackageForNewOrder(VirtualOrder vo, out string packUpgradeReason) {
			var vos = new List<VirtualOrder>(1);
			vos.Add(vo);

			int overallIdx;
			var pack = GetRequiredPackageForNewOrders(vos, out overallIdx, out packUpgradeReason);
			return pack;
		}

		public LicensePackage GetRequiredPackageForNewOrders(IList<VirtualOrder> vos, out int maxPassedIndex, out string packUpgradeReason) {
			List<VirtualOrderItem> orders = DataManager.GetAllTodayBaseVirtualOrderItems();
			return GetRequiredPackageForNewOrders(vos, orders, out maxPassedIndex, out packUpgradeReason);
		}

		/// <summary>
		/// Orders being resumed are checked as if they were new active orders. Each one is replaced
		/// in the caller's list by an ActiveAlone copy, and its existing items are removed from
		/// today's list so they are not counted twice.
		/// </summary>
		public LicensePackage GetRequiredPackageForOrdersResume(IList<VirtualOrder> vos, out int maxPassedIndex, out string packUpgradeReason) {
			List<VirtualOrderItem> orders = DataManager.GetAllTodayBaseVirtualOrderItems();
			HashSet<long> resumeVoIds = new HashSet<long>();
			for (int i = 0; i < vos.Count; i++) {
				VirtualOrder vo = vos[i];

				if (vo.Status != VirtualOrderStatus.ActiveAlone) {
					VirtualOrder activeAloneVo = new VirtualOrder(vo);
					activeAloneVo.Status = VirtualOrderStatus.ActiveAlone;
					vos[i] = activeAloneVo;
				}
				resumeVoIds.Add(vo.VirtualOrderID);
			}
			// An item with no id maps to long.MinValue, so it is kept unless some resumed order
			// carries that id.
			orders.RemoveAll(voItem => resumeVoIds.Contains(voItem.VirtualOrderIdValue ?? long.MinValue));

			return GetRequiredPackageForNewOrders(vos, orders, out maxPassedIndex, out packUpgradeReason);
		}

		/// <summary>
		/// blockMethod "silent" skips the dialog unless ForceShow is set and then allows the
		/// action. "warn" lets the dialog always allow placing, and "wantAndLocalUpgrade"
		/// additionally enables a local upgrade. The result is false only when a shown dialog ends
		/// with a result other than OK.
		/// </summary>
		public bool ShowLicenseDialog(IWin32Window modalOwner, LicensePackage pack, string actionDesc, string packUpgradeReason, LicenseDialogOptions options) {
			bool blockingTypeShowWarning = false;
			bool tryLocalUpgrade = false;
			bool showLicenseDialog = true;
			XmlDocument userLicenseDetails = DataManager.UserLicenseDetails;
			if (userLicenseDetails != null) {
				string blockMethod = Xml.GetAttributeText(userLicenseDetails, "User/Package", "blockMethod");
				switch (blockMethod) {
					case "silent":
						if ((options & LicenseDialogOptions.ForceShow) == 0) {
							// We were told to show stuff silently, don't bother except if forced to.
							showLicenseDialog = false;
						}
						break;
					case "warn":
						blockingTypeShowWarning = true;
						break;
					case "wantAndLocalUpgrade":
						tryLocalUpgrade = true;
						blockingTypeShowWarning = true;
						break;
				}
			}
			Log.Error("UserLicense - Package upgrade required for '{0}', because '{1}'. Required Package=[{2}]", actionDesc, packUpgradeReason, pack);

			if (showLicenseDialog) {
				FrmLicensePackages licDlg = new FrmLicensePackages(_context);
				licDlg.SetRequiredPackageForNewOrder(pack, actionDesc, packUpgradeReason);
				licDlg.AlwaysAllowPlacing = blockingTypeShowWarning;
				licDlg.LocalLicenseUpgrade = tryLocalUpgrade;
				if (modalOwner != null) {
					licDlg.ShowDialog(modalOwner);
				} else {
					licDlg.Show();
				}
				// This should show the dialog and wait for user actions.
				if (licDlg.DialogResult != DialogResult.OK) {
					// User canceled, deny order creation.
					return false;
				}
			}
			return true;
		}
		#endregion

		enum StratType {
			None,
			Directional,
			Spread,
		}

		/// <summary>
		/// Picks the smallest serial strictly above the current one. Example: with serials 1, 3 and
		/// 5 and a current serial of 1, the result is 3. Packages with an equal serial are never
		/// chosen. LicensePackage.Inexistent marks that no higher package exists.
		/// </summary>
		private LicensePackage GetNextPackage(LicensePackage curPack) {
			LicensePackage best = null;
			foreach (LicensePackage pack in _packagesById.Values) {
				if (pack.Serial > curPack.Serial) {
					if (best == null || best.Serial > pack.Serial) {
						best = pack;
					}
				}
			}

			if (best != null) { return best; }
			return LicensePackage.Inexistent;
		}

		private bool CheckPackageForCounts(VirtualOrder vo, LicensePackage licPack, RobotOrderCount count, out string reason) {
			var pack = GetPackageForStrategy(vo, licPack);
			return CheckPackageForCounts(count, pack, out reason);
		}

		/// <summary>
		/// Limits are tested in a fixed order: active orders, active plus suspended orders, active
		/// legs, active plus suspended legs, placed per day and placed per month. The first one
		/// exceeded supplies the reason. Comparisons use &gt;, so reaching a limit exactly still
		/// passes. After that the parent strategy package is checked against the parent count, up
		/// the chain.
		/// </summary>
		private bool CheckPackageForCounts(RobotOrderCount count, IStrategyPackage pack, out string reason) {
			reason = null;

			if (count.NumActive > pack.AllowedActive) {
				reason = string.Format(Properties.Resources.XWouldExceedAllowedMaximum, Properties.Resources.ActiveOrders, count.NumActive, pack.AllowedActive, pack.Name);
				return false;
			}

			// Example: 2 active and 3 suspended orders give 5, which fails an
			// AllowedActiveOrSuspended of 4.
			int totalActive = count.NumActive + count.NumSuspended;
			if (totalActive > pack.AllowedActiveOrSuspended) {
				reason = string.Format(Properties.Resources.XWouldExceedAllowedMaximum, Properties.Resources.ActiveOrSuspendedRobotOrders, totalActive, pack.AllowedActiveOrSuspended, pack.Name);
				return false;
			}

			if (count.NumActiveLegs > pack.AllowedActiveLegs) {
				reason = string.Format(Properties.Resources.XWouldExceedAllowedMaximum, Properties.Resources.ActiveLegs, count.NumActiveLegs, pack.AllowedActiveLegs, pack.Name);
				return false;
			}
			totalActive = count.NumActiveLegs + count.NumSuspendedLegs;
			if (totalActive > pack.AllowedActiveOrSuspendedLegs) {
				reason = string.Format(Properties.Resources.XWouldExceedAllowedMaximum, Properties.Resources.ActiveOrSuspendedLegs, totalActive, pack.AllowedActiveOrSuspendedLegs, pack.Name);
				return false;
			}
			if (count.NumPlaced > pack.AllowedOrdersPlacedPerDay) {
				reason = string.Format(Properties.Resources.XWouldExceedAllowedMaximum, Properties.Resources.PlacedStrategiesOnDay, count.NumPlaced, pack.AllowedOrdersPlacedPerDay, pack.Name);
				return false;
			}
			if (count.NumPlacedInMonth > pack.AllowedOrdersPlacedPerMonth) {
				reason = string.Format(Properties.Resources.XWouldExceedAllowedMaximum, Properties.Resources.PlacedStrategiesInMonth, count.NumPlacedInMonth, pack.AllowedOrdersPlacedPerMonth, pack.Name);
				return false;
			}

			IStrategyPackage parentPack = pack.ParentPackage;
			RobotOrderCount parentCount = count.ParentCount;
			if (parentPack != null) {
				return CheckPackageForCounts(parentCount, parentPack, out reason);
			} else {
				reason = null;
				return true;
			}
		}

		/**
		 * The vos contain the new "virtual orders" that are going to be created.
		 * 
		 * Orders contains the orders for all virtual orders in the database. 
		 * 
		 * We iterate from first VO, adding all counts into fictuous "RobotOrderCounts" that contain all counts needed for our checks.
		 * Orders created in the process are also added to a list of fictuous Orders. This lets us check the limits for all the provided virtual orders.
		 */
		private LicensePackage GetRequiredPackageForNewOrders(IList<VirtualOrder> vos, List<VirtualOrderItem> orders, out int maxPassedIndex, out string packUpgradeReason) {
			packUpgradeReason = null;
			// -1 means no upgrade happened before index 0. Otherwise the value is the last index
			// that still fit the package in use before the upgrade.
			maxPassedIndex = -1;
			// Through the property: after ResetPackages the packages are read again first.
			LicensePackage currentPackage = ActivePackage;
			for (int i = 0; i < vos.Count; i++) {
				VirtualOrder orderToVerify = vos[i];

				// The orders list grows with the items of each earlier new order, so every check
				// sees the combined load of all orders up to this one.
				RobotOrderCount finalCount = GetCountFor(orderToVerify, orders);

				bool firstLeg = true;
				ICollection<VirtualOrderItem> voItems = DataManager.CreateVoItems(orderToVerify);
				foreach (VirtualOrderItem voItem in voItems) {
					// A new order's items never count as already complete; they count as active.
					if (voItem.StatusValue == VirtualOrderStatus.Complete) {
						voItem.StatusValue = VirtualOrderStatus.ActiveAlone;
					}

					// Only the first item counts as an order (and as placed); the others count as
					// legs.
					IncreaseCount(voItem, finalCount, firstLeg);
					if (firstLeg) {
						firstLeg = false;
					}
				}

				string reason;
				// Keeps moving to the next package by serial until the counts fit.
				// packUpgradeReason keeps the first failure, which is the one against the active
				// package.
				while (!CheckPackageForCounts(orderToVerify, currentPackage, finalCount, out reason)) {
					// This package is no good at all, we can count on this not being valid
					// anymore.
					if (packUpgradeReason == null) {
						packUpgradeReason = reason;
					}

					currentPackage = GetNextPackage(currentPackage);
					// Example: if order 2 fails, maxPassedIndex becomes 1, meaning orders 0 and 1
					// fit the earlier package.
					maxPassedIndex = i - 1;
					if (currentPackage == LicensePackage.Inexistent) {
						return currentPackage;
					}

				}
				// When order 0 forced the upgrade, the index is still -1, so the loop goes on
				// checking later orders against the upgraded package instead of returning here.
				if (maxPassedIndex != -1) {
					// Package already exceeded limits.
					return currentPackage;
				}

				// Adding these items makes them count toward the next order's check.
				foreach (VirtualOrderItem voItem in voItems) {
					orders.Add(voItem);
				}
			}

			// Still the active package when every order fit.
			return currentPackage;
		}

		/**
		 * Loads the packages and determines which one is active.
		 */
		private void LoadPackages() {
			// Only the dictionary is replaced; _activePackage changes only when a matching id is
			// found below.
			_packagesById = new Dictionary<string, LicensePackage>();

			var allPackagesElem = DataManager.UserLicensePackages;

			// Packages are the children of the first child node. Text and comment nodes are
			// skipped, and any other node is read as a package element.
			foreach (XmlNode packageNode in allPackagesElem.ChildNodes[0].ChildNodes) {
				switch (packageNode.NodeType) {
					case XmlNodeType.Text:
					case XmlNodeType.Comment:
						//no content.
						break;

					default: // case XmlNodeType.Element
						LicensePackage newPackage = new LicensePackage();

						XmlElement strategiesElem = Xml.GetElement(packageNode, "Limits/Strategies/");
						string id = Xml.GetAttributeText(packageNode, "id");
						newPackage.Id = id;
						newPackage.PackageName = Xml.GetElementText(packageNode, "Name");
						newPackage.PackagePrice = Xml.GetElementText(packageNode, "MonthlyPrice");
						// int.Parse throws if the serial attribute is missing or not a number.
						newPackage.Serial = int.Parse(Xml.GetAttributeText(packageNode, "serial"));

						Dictionary<string, StrategyPackage> packagesByName = new Dictionary<string, StrategyPackage>();
						Dictionary<string, List<StrategyPackage>> childrenPerParent = new Dictionary<string, List<StrategyPackage>>();
						foreach (XmlNode stratTypeNode in strategiesElem.ChildNodes) {
							string key = stratTypeNode.Name;

							StrategyPackage stratPackage = new StrategyPackage() { };
							LoadStrategyPackage(stratPackage, stratTypeNode);

							if (key == "All") {
								newPackage.BasePackage = stratPackage;
							}

							newPackage.AllPackages.Add(stratPackage);

							StrategyAlgorithm stratCode = StrategyAlgorithm.CUSTOM_STRATEGY;
							// IsDefined is case-sensitive, so only exact enum names map to a
							// strategy. Other elements, such as grouping elements, hold no
							// strategy of their own until their children add theirs.
							if (Enum.IsDefined(typeof(StrategyAlgorithm), stratTypeNode.Name)) {
								stratCode = (StrategyAlgorithm)Enum.Parse(typeof(StrategyAlgorithm), stratTypeNode.Name, true);
								newPackage.PackagesByStrategy[stratCode] = stratPackage;
								stratPackage.ContainedStrategies.Add(stratCode);
								stratPackage.Name = Utils.GetStrategyName(stratCode);
							}

							packagesByName[stratTypeNode.Name] = stratPackage;

							List<StrategyPackage> children;
							// Children listed before their parent were parked in childrenPerParent
							// and are linked now that the parent exists.
							if (childrenPerParent.TryGetValue(stratTypeNode.Name, out children)) {
								foreach (StrategyPackage child in children) {
									child.ParentPackage = stratPackage;
									AssignStrategiesToParent(child, stratPackage);
								}
							}

							// Look for childOf, create a linked list of strategy packages to assign children.
							string parentTag = Xml.GetAttributeText(stratTypeNode, "childOf");
							// The child is recorded in childrenPerParent even when its parent was
							// already found, so a later element with the parent's name is linked
							// to it again.
							if (parentTag != null) {
								StrategyPackage parentPackage;
								if (packagesByName.TryGetValue(parentTag, out parentPackage)) {
									stratPackage.ParentPackage = parentPackage;
									AssignStrategiesToParent(stratPackage, parentPackage);
								}

								List<StrategyPackage> childList = Collections.GetOrCreate(childrenPerParent, parentTag);
								childList.Add(stratPackage);
							}
						}

						if (id == DataManager.UserLicenseId) {
							_activePackage = newPackage;
						}

						_packagesById[id] = newPackage;
						break;
				}
			}
		}

		/// <summary>
		/// Pushes the child's strategies into the parent and on into every ancestor. Example: X
		/// childOf G and G childOf All adds X's strategy to both G and All.
		/// </summary>
		private void AssignStrategiesToParent(StrategyPackage child, StrategyPackage parent) {
			foreach (StrategyAlgorithm stratId in child.ContainedStrategies) {
				parent.ContainedStrategies.Add(stratId);
			}

			if (parent.ParentPackage != null) {
				AssignStrategiesToParent(parent, parent.ParentPackage);
			}
		}

		/// <summary>
		/// A missing strategy counts as CUSTOM_STRATEGY. If this package contains the strategy, the
		/// item is counted here and then in every parent count, each created lazily and seeded with
		/// its monthly count. Otherwise the method walks up the parents until one contains the
		/// strategy and counts from that level. Items that no ancestor contains are not counted at
		/// all.
		/// </summary>
		private void IncreaseCount(VirtualOrderItem voItem, RobotOrderCount count, bool firstLeg) {
			StrategyPackage package = count.Package;

			StrategyAlgorithm strategyId = voItem.StrategyValue ?? StrategyAlgorithm.CUSTOM_STRATEGY;

			if (package.ContainedStrategies.Contains(strategyId)) {
				switch (voItem.StatusValue) {
					case VirtualOrderStatus.ActiveAlone:
					case VirtualOrderStatus.ActiveOnlyTillPuts:
						count.NumActiveLegs++;
						if (firstLeg) {
							count.NumActive++;
						}
						break;
					case VirtualOrderStatus.SuspendedWithOther:
						count.NumSuspendedLegs++;
						if (firstLeg) {
							count.NumSuspended++;
						}
						break;
				}

				// Every item, suspended or otherwise, adds to NumLegs even if it matched neither
				// status case above.
				count.NumLegs++;

				if (count.ParentCount == null && count.Package.ParentPackage != null) {
					count.ParentCount = new RobotOrderCount();
					count.ParentCount.Package = count.Package.ParentPackage;
					UpdateMonthlyCount(count.ParentCount);
				}

				if (firstLeg) {
					// A completed order counts as placed only if some quantity was confirmed.
					if (!voItem.IsComplete || voItem.ConfAccumQtyValue.GetValueOrDefault() > 0) {
						count.NumPlaced++;
						count.NumPlacedInMonth++;
					}
				}

				if (count.ParentCount != null) {
					IncreaseCount(voItem, count.ParentCount, firstLeg);
				}
			} else {
				var parentPack = package;
				var lastCount = count;
				do {
					parentPack = parentPack.ParentPackage;
					if (parentPack == null) {
						// Don't insert the strategy anywhere.
						break;
					}
					if (lastCount.ParentCount == null) {
						lastCount.ParentCount = new RobotOrderCount();
						lastCount.ParentCount.Package = parentPack;
						UpdateMonthlyCount(lastCount.ParentCount);
					}
					lastCount = lastCount.ParentCount;
				} while (!parentPack.ContainedStrategies.Contains(strategyId));

				if (parentPack != null) {
					// This should have found the right spot.
					IncreaseCount(voItem, lastCount, firstLeg);
				}
			}
		}

		/// <summary>
		/// Sums the stored monthly counts of every strategy the package contains, keyed by the enum
		/// name. Example: counts of 4 and 6 for its two strategies add 10.
		/// </summary>
		private void UpdateMonthlyCount(RobotOrderCount count) {
			// Clone mode sends null, we can't know the monthly count then
			var licStratCount = DataManager.UserLicenseStrategyCount;
			if (licStratCount == null) {
				return;
			}
			foreach (var strat in count.Package.ContainedStrategies) {
				int placedCount;
				if (licStratCount.TryGetValue(strat.ToString(), out placedCount)) {
					count.NumPlacedInMonth += placedCount;
				}
			}
		}

		/// <summary>
		/// The element name serves as the package name, which LoadPackages overwrites with a
		/// display name for known strategies. Children whose text is not an integer are logged and
		/// skipped, and unknown tags are ignored. A Placed tag whose period (in any letter case) is
		/// neither day nor month sets nothing.
		/// </summary>
		private void LoadStrategyPackage(StrategyPackage p, XmlNode packNode) {
			p.Name = packNode.Name;

			foreach (XmlNode config in packNode.ChildNodes) {
				switch (config.NodeType) {
					case XmlNodeType.Comment:
						break;
					default: {
							int value;
							if (!int.TryParse(config.InnerText, out value)) {
								Log.Warning("Invalid int value in UserLicense tag {0}", config.OuterXml);
								continue;
							}
							switch (config.Name) {
								case "Active":
									p.AllowedActive = value;
									break;
								case "ActiveOrSuspended":
									p.AllowedActiveOrSuspended = value;
									break;
								case "ActiveLegs":
									p.AllowedActiveLegs = value;
									break;
								case "ActiveOrSuspendedLegs":
									p.AllowedActiveOrSuspendedLegs = value;
									break;
								case "Placed":
									string period = Xml.GetAttributeText(config, "period") ?? "";
									switch (period.ToLower()) {
										case "day":
											p.AllowedOrdersPlacedPerDay = value;
											break;
										case "month":
											p.AllowedOrdersPlacedPerMonth = value;
											break;
									}
									break;

							}
							break;
						}
				}
			}
		}

		/// <summary>
		/// A missing or non-numeric element gives int.MaxValue, which makes that limit never
		/// exceeded in a &gt; comparison.
		/// </summary>
		private int TryParseInt(XmlElement elem, string name) {
			string valueStr = Xml.GetElementText(elem, name);
			if (valueStr == null) {
				return int.MaxValue;
			}
			int value;
			if (int.TryParse(valueStr, out value)) {
				return value;
			}
			return int.MaxValue;
		}

		/// <summary>
		/// Returning null lets the order be created, and a string blocks it with that message. No
		/// dialog appears when the active package already suffices; if no higher package exists,
		/// the dialog is shown with LicensePackage.Inexistent.
		/// </summary>
		private string OnNewVo(VirtualOrder vo, IWin32Window owner) {
			string packUpgradeReason;
			var pack = GetRequiredPackageForNewOrder(vo, out packUpgradeReason);
			if (pack == null || pack == ActivePackage) {
				return null;
			}
			bool success = ShowLicenseDialog(owner, pack, Utils.GetStrategyName(vo.TargetStrategy), packUpgradeReason, LicenseDialogOptions.None);
			if (!success) {
				return "A license upgrade required to create this Robot Order: " + packUpgradeReason;
			}
			return null;
		}
	}
}
