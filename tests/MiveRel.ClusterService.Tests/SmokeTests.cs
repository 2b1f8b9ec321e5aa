using MiveRel.DTO;
using Xunit;

namespace MiveRel.ClusterService.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void StatusOkIsSuccess()
        {
            Assert.True(new DtoStatus(DtoStatus.EStatus.Ok).Success());
        }
    }
}
