/*
 * Plain snapshot of a battle's status and scores, with a Dutch remaining-time text.
 */
using System;

namespace VangstenApp.Domain.Data.Models
{
	public class BattleStatusModel
	{
		public int Id { get; set; }
		public string Status { get; set; }
		public DateTime Date { get; set; }
		public string TimeEnd { get; set; }
		public string Description { get; set; }

		public int HoursRemaining { get; set; }
		public int MinutesRemaining { get; set; }

		public string ChallengerScore{ get; set; }
		public string OpponentScore { get; set; }

		public int ChallengerId { get; set; }
		public int OpponentId { get; set; }
		public int WinnerUserId { get; set; }


		public string TimeRemaining { 
			get
			{
				// Hours are left out when zero; e.g. 0h1m gives "1 minuut" and 2h5m gives "2 uur
				// en 5 minuten".
				return HoursRemaining == 0 ?
					string.Format("{0} {1}", MinutesRemaining, MinutesRemaining == 1 ? "minuut" : "minuten") :
					string.Format("{0} uur en {1} {2}", HoursRemaining, MinutesRemaining, MinutesRemaining == 1 ? "minuut" : "minuten");
			}
		}
			
	}
}
