using System;

	[Serializable]
	public struct BM_sLanguage
	{
		/// <summary>
		/// Korean text, selected by eKOR.
		/// </summary>
		public string strKOR;
		/// <summary>
		/// English text, selected by eENG.
		/// </summary>
		public string strUSA;
		/// <summary>
		/// Output of BM_SetOutputString, with its markup codes expanded.
		/// </summary>
		public string strOutString;

		/// <summary>
		/// As this is a struct, calling it on a copy leaves the stored instance unchanged.
		/// </summary>
		public void BM_SetOutputString(BM_eLocalizeType eLang)
        {
			// Any other enum value sets nothing and leaves the previous strOutString, which must
			// be non-null for the Contains calls below.
			switch (eLang)
			{
                case BM_eLocalizeType.eKOR:
                    this.strOutString = this.strKOR;
                    break;

                case BM_eLocalizeType.eENG:
                    this.strOutString = this.strUSA;
                    break;
			}

            // Replacement text holds no backtick or slash, so later passes never alter earlier
            // output; for example "`/ahi" becomes "\n[-][4a4a4a]hi".
            if (this.strOutString.Contains("`"))
            {
                // A backtick marks a line break.
                this.strOutString = this.strOutString.Replace("`", "\n");
            }
            if (this.strOutString.Contains("/a"))
            {
                // Codes /a through /j each become "[-]" plus a bracketed six-digit hex code.
                this.strOutString = this.strOutString.Replace("/a", "[-][4a4a4a]");
            }
            if (this.strOutString.Contains("/b"))
            {
                this.strOutString = this.strOutString.Replace("/b", "[-][5f4728]");
            }
            if (this.strOutString.Contains("/c"))
            {
                this.strOutString = this.strOutString.Replace("/c", "[-][fff8d9]");
            }
            if (this.strOutString.Contains("/d"))
            {
                this.strOutString = this.strOutString.Replace("/d", "[-][1e641e]");
            }
            if (this.strOutString.Contains("/e"))
            {
                this.strOutString = this.strOutString.Replace("/e", "[-][ffdb00]");
            }
            if (this.strOutString.Contains("/f"))
            {
                this.strOutString = this.strOutString.Replace("/f", "[-][908ac0]");
            }
            if (this.strOutString.Contains("/g"))
            {
                this.strOutString = this.strOutString.Replace("/g", "[-][ff3300]");
            }
			if (this.strOutString.Contains("/h"))
			{
				this.strOutString = this.strOutString.Replace("/h", "[-][503b1b]");
			}
			if (this.strOutString.Contains("/i"))
			{
				this.strOutString = this.strOutString.Replace("/i", "[-][fef1ef]");
			}
            if (this.strOutString.Contains("/j"))
            {
                this.strOutString = this.strOutString.Replace("/j", "[-][fbaac8]");
            }
		}
		
	}
