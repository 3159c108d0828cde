/*
 * Checks whether the current Windows user may read or write an existing file by walking the file's
 * access rules, with identities given as SIDs. The two methods have the same shape. Rules for
 * other principals are skipped, and the first matching Deny or Allow rule that holds every bit of
 * the asked right decides the answer. A missing file, or one whose rules settle nothing, gives
 * false. The write check also returns false first when the file has the read-only attribute.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows;

namespace DT_LispExtension
{
    public class FileRightsReader
    {

        public static bool IsReadable(string filename)
        {
            // The identity is taken once per call, and its user SID and group SIDs are compared
            // with every rule.
            WindowsIdentity identity = WindowsIdentity.GetCurrent();

            if (File.Exists(filename))
            {
                FileInfo fInfo = new FileInfo(filename);
                // Passing true, true brings in both explicit and inherited rules, and asking for
                // SecurityIdentifier makes IdentityReference a SID, so it can be compared with
                // identity.User and identity.Groups.
                AuthorizationRuleCollection collection = fInfo.GetAccessControl().GetAccessRules(true, true, typeof(SecurityIdentifier));
                for (int i = 0; i < collection.Count; i++)
                {
                    FileSystemAccessRule rule = (FileSystemAccessRule)collection[i];
                    // Only rules naming the user's own SID or one of the user's group SIDs count;
                    // the first one whose rights cover the asked bits decides, so rule order matters.
                    if (identity.User.Equals(rule.IdentityReference) || identity.Groups.Contains(rule.IdentityReference))
                    {
                        if (AccessControlType.Deny.Equals(rule.AccessControlType))
                        {
                            // A rule matches only if it holds all bits of the composite Read
                            // value: a FullControl rule contains them, but a rule granting just
                            // ReadData does not and is passed over.
                            if ((int)(FileSystemRights.Read) == (((int)(FileSystemRights.Read)) & ((int)(rule.FileSystemRights))))
                            {
                                return (false);
                            }
                        }
                        else if (AccessControlType.Allow.Equals(rule.AccessControlType))
                        {
                            if ((int)(FileSystemRights.Read) == (((int)(FileSystemRights.Read)) & ((int)(rule.FileSystemRights))))
                            {
                                return (true);
                            }
                        }
                    }
                }
            }
            else
            {
                // A missing file is answered before any access rules are read.
                return (false);
            }
            // Reached when no rule for this user or the user's groups held the full Read set, so
            // having no matching rule counts as not readable.
            return (false);
        }

        public static bool IsWritable(string filename)
        {
            WindowsIdentity identity = WindowsIdentity.GetCurrent();

            if (File.Exists(filename))
            {
                FileInfo fInfo = new FileInfo(filename);
                // The read-only attribute wins over the rules: such a file reports false even when
                // an Allow rule grants Write.
                if (fInfo.IsReadOnly)
                    return false;
                AuthorizationRuleCollection collection = fInfo.GetAccessControl().GetAccessRules(true, true, typeof(SecurityIdentifier));
                for (int i = 0; i < collection.Count; i++)
                {
                    FileSystemAccessRule rule = (FileSystemAccessRule)collection[i];
                    if (identity.User.Equals(rule.IdentityReference) || identity.Groups.Contains(rule.IdentityReference))
                    {
                        if (AccessControlType.Deny.Equals(rule.AccessControlType))
                        {
                            // The same whole-mask test as the read check, here with the bits of
                            // FileSystemRights.Write.
                            if ((int)(FileSystemRights.Write) == (((int)(FileSystemRights.Write)) & ((int)(rule.FileSystemRights))))
                            {
                                return (false);
                            }
                        }
                        else if (AccessControlType.Allow.Equals(rule.AccessControlType))
                        {
                            if ((int)(FileSystemRights.Write) == (((int)(FileSystemRights.Write)) & ((int)(rule.FileSystemRights))))
                            {
                                return (true);
                            }
                        }
                    }
                }
            }
            else
            {
                return (false);
            }
            // As in the read check, having no deciding rule means not writable.
            return (false);
        }
    }
}
