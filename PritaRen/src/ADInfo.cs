/*
 * Reads user accounts from the current Active Directory domain and turns each one into an
 * AdPerson: one property picked by name becomes the Id, and a chosen set of other properties are
 * copied into a name-to-text dictionary. GetAdInfo enumerates every user in the domain.
 * GetCurrentUserProbsFromAd lists only the property names present on the signed-in user's entry,
 * which can help pick the names passed to GetAdInfo.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.Linq;

namespace PritaRen
{
    public class ADInfo
    {
        /// <summary>
        /// Users whose entry lacks keyname are skipped. A null or empty adnames copies every
        /// property the entry has. Otherwise only the names in adnames that the entry actually has
        /// are copied, plus keyname.
        /// </summary>
        public List<AdPerson> GetAdInfo(string keyname, List<string> adnames)
        {
            
            try
            {
                List<AdPerson> returnedAdPersons = new List<AdPerson>();
                // The context is bound to the name of the domain the machine belongs to, so the
                // search covers that domain's users.
                using (PrincipalContext ctx = new PrincipalContext(ContextType.Domain,
                    System.DirectoryServices.ActiveDirectory.Domain.GetCurrentDomain()
                        .Name))
                {
                    using (var searcher = new PrincipalSearcher(new UserPrincipal(ctx)))
                    {
                        // A UserPrincipal built only from the context serves as a query-by-example
                        // with no filters set, so the search returns all users.
                        List<Principal> result = searcher.FindAll().ToList();
                        // An exception while reading any entry ends the loop here, and the persons
                        // gathered so far are still returned.
                        try
                        {
                            foreach (Principal principal in result)
                            {
                                    DirectoryEntry entry = principal.GetUnderlyingObject() as DirectoryEntry;
                                    if (entry != null)
                                    {
                                        List<string> propertyNames =
                                            ListHelpers.CollectionToList<string>(entry.Properties
                                                .PropertyNames);

                                        // Property names are matched with List.Contains, so the
                                        // name must match exactly, including case.
                                        if (propertyNames.Contains(keyname))
                                        {
                                            var adPerson = new AdPerson();
                                            List<string> adpersonNames;
                                            if (adnames != null && adnames.Any())
                                            {
                                                adpersonNames = propertyNames.Where(adnames.Contains).ToList();
                                                // The key property is added back so that the loop
                                                // below can set Id even when adnames does not
                                                // mention it.
                                                adpersonNames.Add(keyname);
                                            }
                                            else
                                            {
                                                adpersonNames = propertyNames.ToList();
                                            }

                                            PropertyCollection properties = entry.Properties;
                                            foreach (var name in adpersonNames)
                                            {
                                                // The key property fills Id rather than Values. For
                                                // example, with keyname "sAMAccountName" and adnames
                                                // ["mail"], Id gets the account name and Values
                                                // holds a single "mail" entry.
                                                if (name.Equals(keyname))
                                                {
                                                    adPerson.Id = properties[name].Value.ToString();
                                                }
                                                else
                                                {
                                                    adPerson.Values.Add(name, properties[name].Value.ToString());
                                                }
                                            }

                                            returnedAdPersons.Add(adPerson);
                                        }
                                    }
                                }
                            }
                            catch
                            { }
                        }
                    }

                return returnedAdPersons;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }
        }

        /// <summary>
        /// Returns the names of the properties set on the current user's directory entry, or an
        /// empty list when no entry is found.
        /// </summary>
        public List<string> GetCurrentUserProbsFromAd()
        {
            List<string> res = new List<string>();

            using (PrincipalContext context = new PrincipalContext(ContextType.Domain))
            {
                // UserPrincipal.Current resolves the user the process runs as.
                DirectoryEntry entry = UserPrincipal.Current.GetUnderlyingObject() as DirectoryEntry;

                if (entry?.Properties.PropertyNames != null)
                {
                    foreach (var item in entry.Properties.PropertyNames)
                    {
                        res.Add(item.ToString());
                    }
                    return res;
                }
            }

            return res;
        }

        /// <summary>
        /// One directory user: the key property's text as Id, plus the other copied properties
        /// keyed by their directory names.
        /// </summary>
        public class AdPerson
        {
            public AdPerson()
            {
                Values = new Dictionary<string, string>();
            }

            public string Id { get; set; }

            public Dictionary<string, string> Values { get; }

            /// <summary>
            /// Returns the copied value for a property name, or an empty string when that name was
            /// not copied.
            /// </summary>
            public string GetValueById(string id)
            {
                if (Values.Any(i => i.Key.Equals(id)))
                {
                    return Values.FirstOrDefault(i => i.Key.Equals(id)).Value;
                }

                return string.Empty;
            }
        }
    }
}
