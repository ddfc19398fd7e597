/// <summary>
/// Holds build-time source control details as constants: commit identifiers, branch, tag, commit
/// count, and a dirty flag in both bool and string form. The version is split into a semantic
/// version taken from the tag and a base version. Each value is a compile-time constant, so the
/// value is fixed into code that uses it when that code is compiled.
/// </summary>
internal class ThisAssembly {
    public class Git {
        public const string BaseTag = "3.0";
        public const string Commit = "37b0b434";
        public const string Sha = "37b0b434bf6ae01b23379802c9f82486f7240555";
        public const string CommitDate = "2024-07-31T14:37:40-03:00";
        public const string Commits = "201";
        public const string Branch = "master";
        public const string Tag = "3.0-201-g37b0b434";
        public const bool IsDirty = true;
        public const string IsDirtyString = "true";
        public const string RepositoryUrl = "https://git.vendor.example/vendor/interfaceserver/src/master/";

        public class SemVer {
            public const string Label = "";
            public const string DashLabel = "";
            public const string Source = "Tag";
            public const string Major = "3";
            public const string Minor = "0";
            public const string Patch = "201";
        }

        public class BaseVersion {
            public const string Major = "3";
            public const string Minor = "0";
            public const string Patch = "0";
        }
    }
}
