/*
 * Joins path pieces with one '/' at each seam by trimming slashes and backslashes there; a null or
 * empty array gives "".
 */
using System;
using System.Linq;

namespace BradaLio.Helpers
{
      public static class UriHelper
      {
		    public static string CombineUri( params string[] uriParts )
        {
          string uri = string.Empty;
          if ( uriParts != null && uriParts.Count() > 0 )
          {
            char[] trims = new char[] { '\\', '/' };
            uri = ( uriParts[0] ?? string.Empty ).TrimEnd( trims );
            for(int i=1; i<uriParts.Count();i++)
            {
						    // Null parts count as empty, e.g. ("a/", "/b") gives "a/b".
						    uri = string.Format( "{0}/{1}", uri.TrimEnd( trims ), ( uriParts[i] ?? string.Empty ).TrimStart( trims ) );
					  }
				  }

				  return uri;
			  }
		  }
}
