using Xunit;

public class Smoke
{
    [Fact]
    public void LevelOpens()
    {
        using (Play p = new Play())
        {
            Assert.Contains("scene level5 status Resume", p.Level(5));
        }
    }
}
