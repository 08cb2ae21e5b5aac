using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;

namespace Common
{
    //ユーザーが書き込み権限を所持しているか調べる
    public static class FileAccessPermissionHelper
    {
        /// <summary>
        /// Windowsユーザーが指定した対象物(ファイル・ディレクトリ)への
        /// 書き込み権限を所持しているか調べる。
        /// </summary>
        /// <param name="path">調べるファイルもしくはディレクトリのパス。</param>
        /// <returns>書き込み(追加書き込みを含む)権限を所持していればTrue。
        /// それ以外は False。</returns>
        public static bool IsGotWriteAccessPermission(string path)
        {
            FileSystemAccessRule currentRule = GetCurrentAccessRule(path);
            // Only the first rule on writing that matches the user or one of their groups is
            // examined; deny rules come first in a file's list. With no match, a deny rule, or
            // without all Write bits, the result is false.
            return currentRule != null && currentRule.AccessControlType == AccessControlType.Allow &&
                (currentRule.FileSystemRights & FileSystemRights.Write) == FileSystemRights.Write;
        }

        public static FileSystemAccessRule GetCurrentAccessRule(string path)
        {
            // アクセスルールの収集
            FileSecurity security = File.GetAccessControl(path);
            var rules = security.GetAccessRules(
                true, // 明示的に設定された規則を含める
                true, // 継承された規則を含める
                typeof(SecurityIdentifier)).OfType<FileSystemAccessRule>();// SIDで取得
            // 該当する識別情報の検索
            using (WindowsIdentity id = WindowsIdentity.GetCurrent())
            {
                // The current user's own SID is checked together with every group SID of the
                // process token, and only rules that grant or deny some of the write rights count.
                var sids = new[] { id.User }.Concat(id.Groups);
                return rules.FirstOrDefault(rule => sids.Contains(rule.IdentityReference) &&
                    (rule.FileSystemRights & FileSystemRights.Write) != 0);
            }
        }
    }
}
