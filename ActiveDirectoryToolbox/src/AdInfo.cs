/*
 * Reads user and group data from the current Active Directory domain. GetAdInfo loads every user's
 * directory entry and turns each one that has a chosen key attribute into an AdPerson: that
 * attribute becomes Id, and the other attributes, optionally filtered, go into Values.
 * GetCurrentUserProbsFromAd lists the attribute names set on the current user. The group methods
 * share one search that returns the names and member counts of non-empty groups, and the async
 * method runs that same search on the thread pool.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.DirectoryServices.ActiveDirectory;
using System.Linq;
using System.Threading.Tasks;
using DataExtensionToolbox;

namespace ActiveDirectoryToolbox
{
    public class ADInfo
    {
        /// <summary>
        /// One user's attributes as strings, keyed by attribute name, with the key attribute held
        /// apart in Id.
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
            /// The lookup is case-sensitive and returns an empty string when the name is absent, so
            /// "Mail" finds nothing if only "mail" is stored.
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
        /// <summary>
        /// A user is included only if its directory entry has the keyname attribute. An empty or
        /// null adnames keeps every attribute.
        /// </summary>
        public List<AdPerson> GetAdInfo(string keyname, List<string> adnames)
        {
            try
            {
                var adpList = new List<AdPerson>();
                using (var context = new PrincipalContext(
                    ContextType.Domain, Domain.GetCurrentDomain().Name))
                using (var searcher = new PrincipalSearcher(new UserPrincipal(context)))
                {
                    // Loads all users into a list before the loop reads any of them.
                    var result = searcher.FindAll().ToList();
                    try
                    {
                        foreach (var person in result)
                        {
                            var de = person.GetUnderlyingObject() as DirectoryEntry;
                            if (de != null)
                            {
                                // Holds the names of the attributes that are set on this entry.
                                var all = ListHelpers.CollectionToList<string>(de.Properties.PropertyNames);
                                if (!all.Contains(keyname))
                                {
                                    continue;
                                }

                                var adp = new AdPerson();
                                List<string> list;
                                // Keeps only the requested names that the entry really has, then
                                // adds keyname back so Id is always set. For example, with all =
                                // {cn, mail, sAMAccountName}, keyname sAMAccountName and adnames
                                // {mail, title}, list becomes {mail, sAMAccountName}, so Id is the
                                // account name and Values holds only mail.
                                if (adnames != null && adnames.Any())
                                {
                                    list = all.Where(adnames.Contains).ToList();
                                    list.Add(keyname);
                                }
                                else
                                {
                                    list = all.ToList();
                                }

                                var properties = de.Properties;
                                foreach (var name in list)
                                {
                                    // If adnames also names keyname, it appears twice in list and
                                    // Id is simply assigned the same value again.
                                    if (name.Equals(keyname))
                                    {
                                        adp.Id = properties[name].Value.ToString();
                                    }
                                    else
                                    {
                                        adp.Values.Add(name, properties[name].Value.ToString());
                                    }
                                }

                                adpList.Add(adp);
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                return adpList;
            }
            catch (Exception e)
            {
                // Writes the exception to the console, and the bare throw rethrows it with its
                // original stack trace.
                Console.WriteLine(e);
                throw;
            }
        }

        /// <summary>
        /// Returns an empty list when the current user's underlying object is not a DirectoryEntry.
        /// </summary>
        public List<string> GetCurrentUserProbsFromAd()
        {
            var probs = new List<string>();
            using (PrincipalContext context = new PrincipalContext(ContextType.Domain))
            {
                var uprinc = UserPrincipal.Current;
                var de = uprinc.GetUnderlyingObject() as DirectoryEntry;
                if (de?.Properties.PropertyNames != null)
                {
                    foreach (var name in de.Properties.PropertyNames)
                    {
                        probs.Add(name.ToString());
                    }
                }
            }

            return probs;
        }
        public List<AdGruppe> GetAdGroups()
        {
            return GetAdGroupsPrivate();
        }

        public async Task<List<AdGruppe>> GetAdGroupsAsync()
        {
            return await Task.Run(() => GetAdGroupsPrivate());
        }

        /// <summary>
        /// Searches every group in the domain and keeps only those with at least one member. For
        /// example, groups A with 3 members and B with 0 members give the list [A, 3]. If an
        /// exception occurs, the groups collected so far are returned.
        /// </summary>
        private List<AdGruppe> GetAdGroupsPrivate()
        {
            var adGruppes = new List<AdGruppe>();
            var context = new PrincipalContext(ContextType.Domain);
            var groupPrincipal = new GroupPrincipal(context);
            var searcher = new PrincipalSearcher (groupPrincipal);
            try
            {
                foreach (GroupPrincipal result in
                    searcher.FindAll())
                {
                    if (result != null)
                    {
                        var count = result.GetMembers().Count();
                        if (count > 0)
                        {
                            adGruppes.Add(new AdGruppe(result.Name, count));
                        }
                    }
                }

                return adGruppes;
            }
            catch (Exception)
            {
                return adGruppes;
            }
        }

        /// <summary>
        /// Holds a group's name and member count, both set only through the constructor.
        /// </summary>
        public class AdGruppe
        {
            public string GruppeNavn { get; private set; }
            public int AntalMedlemmer { get; private set; }

            public AdGruppe(string gruppeNavn, int antalMedlemmer)
            {
                GruppeNavn = gruppeNavn;
                AntalMedlemmer = antalMedlemmer;
            }
        }
    }
}
