/*
 * Converts condition statement trees to and from XML. LoadStatement takes a container node and
 * dispatches on the element name of its first child to the matching Load method, and those methods
 * call LoadStatement again for nested clauses, so a tree is rebuilt top-down. SaveStatement works
 * the other way, choosing by runtime type, and each Save method writes one element under the given
 * node and wraps sub-clauses in their own named elements (If, Then, Else, ClauseA, ClauseB). Each
 * wrapper holds one statement, so on load the wrapper is what gets passed back to LoadStatement.
 */
using System;
using System.Globalization;
using System.Xml;
using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core.Feeding.Condition {
	class ConditionLoaderSaver {
		/// <summary>
		/// Only the first child is examined, because every case returns, so extra children are
		/// ignored and a container with no children throws; e.g. for &lt;If&gt;&lt;Comparer
		/// .../&gt;&lt;/If&gt; the loop sees Comparer and returns a loaded Comparer.
		/// </summary>
		public IStatement LoadStatement(XmlNode node) {
			foreach (XmlNode child in node.ChildNodes) {
				switch (child.Name) {

					case "IfThen": {
						var result = new IfThen();
						LoadIfThen(child, result);
						return result;
					}

					case "Alert": {
						var result = new Alert();
						LoadAlert(child, result);
						return result;
					}

					case "Comparer": {
						var result = new Comparer();
						LoadComparer(child, result);
						return result;
					}

					case "DoubleValue": {
						var result = new DoubleValue();
						LoadDoubleValue(child, result);
						return result;
					}

					case "Operator": {
						// LoadOperator builds the object itself because the concrete class depends
						// on its DataType attribute; it may return null.
						var result = LoadOperator(child);
						return result;
					}

					case "SymbolProperty": {
						var result = new SymbolProperty();
						LoadSymbolProperty(child, result);
						return result;
					}

					default:
						throw new InvalidOperationException("Statement not recognized in LoadStatement: " + node.Name);
				}
			}
			throw new InvalidOperationException("No statements recognized in LoadStatement for: " + node.OuterXml);
		}

		/// <summary>
		/// Types are tested in a fixed order and a null or unrecognized statement writes nothing,
		/// leaving node unchanged; BoolOperator and DoubleOperator instances are caught by the
		/// Operator test.
		/// </summary>
		public void SaveStatement(XmlNode node, IStatement stat) {
			var ifThen = stat as IfThen;
			if (ifThen != null) {
				SaveIfThen(node, ifThen);
				return;
			}

			var alert = stat as Alert;
			if (alert != null) {
				SaveAlert(node, alert);
				return;
			}

			var comparer = stat as Comparer;
			if (comparer != null) {
				SaveComparer(node, comparer);
				return;
			}

			var doubleValue = stat as DoubleValue;
			if (doubleValue != null) {
				SaveDoubleValue(node, doubleValue);
				return;
			}

			var operatorValue = stat as Operator;
			if (operatorValue != null) {
				SaveOperator(node, operatorValue);
				return;
			}

			var symProp = stat as SymbolProperty;
			if (symProp != null) {
				SaveSymbolProperty(node, symProp);
				return;
			}
		}

		/// <summary>
		/// Children must come in the order If, Then, then an optional Else; AssertChild checks each
		/// position by name, and any fourth child is ignored.
		/// </summary>
		public void LoadIfThen(XmlNode node, IfThen ifThen) {
			AssertChild(node, 0, "If");
			ifThen.IfClause = LoadStatement(node.ChildNodes[0]);

			AssertChild(node, 1, "Then");
			ifThen.ThenStatement = LoadStatement(node.ChildNodes[1]);

			if (node.ChildNodes.Count <= 2)
				return;

			AssertChild(node, 2, "Else");
			ifThen.ElseStatement = LoadStatement(node.ChildNodes[2]);
			return;
		}

		public void SaveIfThen(XmlNode node, IfThen ifThen) {
			var xmlDoc = node.OwnerDocument;

			var ifThenNode = xmlDoc.CreateElement("IfThen");
			var ifNode = xmlDoc.CreateElement("If");
			var thenNode = xmlDoc.CreateElement("Then");

			// A null clause still gets its wrapper element, left empty.
			if (ifThen.IfClause != null)
				SaveStatement(ifNode, ifThen.IfClause);

			if (ifThen.ThenStatement != null)
				SaveStatement(thenNode, ifThen.ThenStatement);

			ifThenNode.AppendChild(ifNode);
			ifThenNode.AppendChild(thenNode);
			// The IfThen element is attached before the Else wrapper is added; Else still lands as
			// the third child, the position LoadIfThen checks.
			node.AppendChild(ifThenNode);

			if (ifThen.ElseStatement != null) {
				var elseNode = xmlDoc.CreateElement("Else");
				SaveStatement(elseNode, ifThen.ElseStatement);
				ifThenNode.AppendChild(elseNode);
			}
		}

		protected void LoadAlert(XmlNode node, Alert alert) {
			// bool.Parse accepts only "True" or "False" (any case), which matches the
			// bool.ToString output SaveAlert writes; other text throws FormatException.
			alert.ShowMiniLog = bool.Parse(Xml.GetAttributeText(node, "ShowMiniLog"));
			alert.ShowMessageBox = bool.Parse(Xml.GetAttributeText(node, "ShowMessage"));
			// Files written before PlaySound was saved have none: the sound is off.
			alert.PlaySound = Xml.GetAttributeBool(node, "PlaySound", false);
			alert.SoundName = Xml.GetAttributeText(node, "SoundName");
			alert.Message = Xml.GetAttributeText(node, "Message");
		}

		protected void SaveAlert(XmlNode node, Alert alert) {
			var subNode = node.OwnerDocument.CreateElement("Alert");
			Xml.SetAttributeText(subNode, "ShowMiniLog", alert.ShowMiniLog.ToString(CultureInfo.InvariantCulture));
			Xml.SetAttributeText(subNode, "ShowMessage", alert.ShowMessageBox.ToString(CultureInfo.InvariantCulture));
			Xml.SetAttributeText(subNode, "PlaySound", alert.PlaySound.ToString(CultureInfo.InvariantCulture));
			Xml.SetAttributeText(subNode, "SoundName", alert.SoundName);
			Xml.SetAttributeText(subNode, "Message", alert.Message);
			node.AppendChild(subNode);
			return;
		}

		protected void LoadComparer(XmlNode node, Comparer comparer) {
			comparer.Type = Xml.GetAttributeEnum(node, "Type", Comparer.Types.Undefined);

			if (node.ChildNodes.Count < 2)
				throw new InvalidOperationException("<Comparer> block must have two child blocks");

			// Clauses are positional: the first child is A and the second B, whatever their names,
			// matching the ClauseA then ClauseB order SaveComparer creates.
			comparer.ClauseA = LoadStatement(node.ChildNodes[0]);
			comparer.ClauseB = LoadStatement(node.ChildNodes[1]);
		}

		protected void SaveComparer(XmlNode node, Comparer comparer) {
			var subNode = Xml.CreateElement(node, "Comparer");
            var clauseANode = Xml.CreateElement(subNode, "ClauseA");
            var clauseBNode = Xml.CreateElement(subNode, "ClauseB");
			Xml.SetAttributeEnum(subNode, "Type", comparer.Type);

			SaveStatement(clauseANode, comparer.ClauseA);
			SaveStatement(clauseBNode, comparer.ClauseB);
		}

		protected void LoadDoubleValue(XmlNode node, DoubleValue doubleValue) {
			// Uses the invariant culture on both load and save, so "1.5" round-trips under any
			// user locale; saved with "R", so double.MinValue (no value) comes back in range.
			doubleValue.Value = double.Parse(Xml.GetAttributeText(node, "Value"), CultureInfo.InvariantCulture);
		}

		protected void SaveDoubleValue(XmlNode node, DoubleValue doubleValue) {
			var subNode = Xml.CreateElement(node, "DoubleValue");
			// "R" keeps enough digits that parsing the text gives back the same double.
			Xml.SetAttributeText(subNode, "Value", doubleValue.Value.ToString("R", CultureInfo.InvariantCulture));
		}

		protected Operator LoadOperator(XmlNode node) {
			var dataType = Xml.GetAttributeEnum(node, "DataType", Operator.DataTypes.Unknown);

			Operator result;
			switch (dataType) {
				case Operator.DataTypes.Bool:
					result = new BoolOperator();
					break;

				case Operator.DataTypes.Double:
					result = new DoubleOperator();
					break;

				// An unknown or missing DataType returns null before Type or the clauses are read.
				default:
					return null;
			}

			result.Type = Xml.GetAttributeEnum(node, "Type", Operator.Types.Unknown);
			// Unlike LoadComparer, the clauses are fetched by element name rather than by
			// position.
			result.ClauseA = LoadStatement(Xml.GetElement(node, "ClauseA"));
			result.ClauseB = LoadStatement(Xml.GetElement(node, "ClauseB"));
			return result;
		}

		protected void SaveOperator(XmlNode node, Operator operatorValue) {
			var subNode = Xml.CreateElement(node, "Operator");
			// DataType comes from the instance and is what LoadOperator uses on reload to choose
			// BoolOperator or DoubleOperator.
			Xml.SetAttributeEnum(subNode, "DataType", operatorValue.DataType);
			Xml.SetAttributeEnum(subNode, "Type", operatorValue.Type);
			var clauseANode = Xml.CreateElement(subNode, "ClauseA");
			var clauseBNode = Xml.CreateElement(subNode, "ClauseB");

			SaveStatement(clauseANode, operatorValue.ClauseA);
			SaveStatement(clauseBNode, operatorValue.ClauseB);
		}

		protected void LoadSymbolProperty(XmlNode node, SymbolProperty symProp) {
			symProp.Symbol = Xml.GetAttributeText(node, "Symbol");
			symProp.Property = Xml.GetAttributeEnum(node, "Property", SymbolProperty.Properties.Unknown);
		}

		protected void SaveSymbolProperty(XmlNode node, SymbolProperty symProp) {
			var subNode = Xml.CreateElement(node, "SymbolProperty");
			Xml.SetAttributeText(subNode, "Symbol", symProp.Symbol);
			Xml.SetAttributeEnum(subNode, "Property", symProp.Property);
		}

		/// <summary>
		/// Throws when node has no child at index or that child's name differs; e.g. an IfThen
		/// whose first child is &lt;Then&gt; fails with "If expected as child [0] of IfThen block."
		/// </summary>
		private void AssertChild(XmlNode node, int index, string name) {
			if ((node.ChildNodes.Count <= index) || (node.ChildNodes[index].Name != name))
				throw new InvalidOperationException(string.Format("{0} expected as child [{2}] of {1} block.", name, node.Name, index));
		}

	}
}
