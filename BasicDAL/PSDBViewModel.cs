/*
 * Holds one catalogue entry as built by MelodieDB.GetviewModelItem, with one property per child
 * element of a Psalms element.
 */
namespace BasicDAL
{
    public class PSDBViewModel
    {
        /// <summary>
        /// ID and Aantal_verse are -1 when their element is missing or not an integer; the string
        /// properties are "" when their element is missing.
        /// </summary>
        public int ID { get; set; }
        public string PS { get; set; }
		public string PSDisplay { get; set; }
		public string OldDisplay { get; set; }
		public string OuNommer { get; set; }
		public string Favourite { get; set; }

		public string Wysie { get; set; }
		public string Woorde { get; set; }
		public string ALternatiewe { get; set; }
		

		public int Aantal_verse { get; set; }
		public string HaLwe_verS { get; set; }
		public string Diskant { get; set; }
		public string Keer_vers { get; set; }
		
		public string JvdH { get; set; }
		public string Huisorrel { get; set; }
		public string Huisorrela { get; set; }
		public string Huisorrelb { get; set; }
		public string Huisorrelc { get; set; }
		public string Kerkorrel { get; set; }
        public string Kerkorrela { get; set; }
        public string Kerkorrelb { get; set; }
        public string Kerkorrelc { get; set; }
		/// <summary>
		/// BM and BMa are filled only for the Plus package and are empty strings for every other
		/// package.
		/// </summary>
		public string BM { get; set; }
		public string BMa { get; set; }
		
		

    }

    
}
