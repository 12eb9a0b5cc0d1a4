/*
 * Synced battle between two users that turns stored fields into Dutch display text: names split
 * from Opponents, the goal type, the end time and a status label relative to the current user.
 */
using System;
using Global.Data;
using Global.Data.Contracts;
using VangstenApp.Domain.Data.Contracts;

namespace VangstenApp.Domain.Data.Models
{
	public class BattleModel : SyncableModel, ISyncableModel<BattleModel>, IBattleViewmodel, IInfoLabel
	{
		public string Opponents { get; set; }

		public string OpponentName {
			get {
				// Opponents holds "challenger#opponent"; without exactly one '#', both names show
				// "?".
				var p = this.Opponents.Split ('#');
				if (p.Length != 2) {
					return "?";
				}
				return p [1];
			}
		}

		public string ChallengerName {
			get {
				var p = this.Opponents.Split ('#');
				if (p.Length != 2) {
					return "?";
				}
				return p [0];
			}
		}

		public string Description { get; set; }
		public DateTime Date { get; set; }
		public DateTime EndDate { get; set; }
		public string EndTime { get; set; }

		public int ChallengerId { get; set; }
		public int OpponentId { get; set; }
		public int WinnerId { get; set; }

		public string Species { get; set; }
		public string Type { get; set; }

		[Indexed]
		public int UserId { get; set;  }

		public string TypeName {
			get {
				// Any Type other than count or weight is shown as largest fish.
				if (this.Type == "count") {
					return "Aantal vissen";
				} else if (this.Type == "weight") {
					return "Zwaarste vis";
				}

				return "Grootste vis";
			}
		}

		public string OpponentsString {
			get {
				return string.Format ("{0} vs {1}", this.ChallengerName, this.OpponentName);
			}
		}

		public string GameString {
			get {
				// The end day appears only when EndDate is after today; otherwise only the EndTime
				// string is shown.
				return string.Format ("{0}, doelstelling: {1} {2} (eindigt {3}).", this.OpponentsString, TypeName.ToLower (), Species.ToLower (), string.Format (EndDate > DateTime.Now.Date ? "op {0} om {1}" : "om {1}", EndDate.ToString ("d MMMM"), this.EndTime));
			}
		}

		public string InfoString {
			get {
				switch (this.Status) {
				case "invited":
					return "Wacht op antwoord...";
				case "canceled":
					return "Geannuleerd";
				case "finished":
					// Checked before the draw case, so UserId equal to WinnerId counts as won even
					// when both are 0; otherwise WinnerId 0 is a draw and any other winner a loss.
					if (this.UserId == WinnerId) {
						return "Gewonnen";
					} else if (WinnerId == 0) {
						return "Gelijkspel";
					} else {
						return "Verloren";
                    }                
				case "accepted":
					return "Nu bezig!";
				default:
					return "";
				}	
			}
		} 

		public override string ToString ()
		{
			return string.Format ("{0} - {1}, {2} {3}", this.Date.ToString ("d MMM"), this.OpponentsString, TypeName.ToLower (), this.Species.ToLower ());
		}

		/// <summary>
		/// Explicit implementation that exposes the inherited Status through IBattleViewmodel.
		/// </summary>
		string IBattleViewmodel.Status {
			get {
				return base.Status;
			}
			set {
				base.Status = value;
			}
		}
	}
}
