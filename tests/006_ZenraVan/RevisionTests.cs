/*
 * Checks the revision number that `ZenraVan.Revision` reports, its date string, and that it
 * reports no local modifications.
 */
using Xunit;

namespace LorraLin.Tests.ZenraVan
{
	public class RevisionTests
	{
		[Fact]
		public void FilledRevisionIsReadAsNumberAndDate()
		{
			Assert.Equal(27827, global::ZenraVan.Revision.RepositoryRevision);
			Assert.Equal("2023/08/03 14:44:24", global::ZenraVan.Revision.RepositoryRevisionDate);
			Assert.False(global::ZenraVan.Revision.LocalModificationsFound);
		}
	}
}
