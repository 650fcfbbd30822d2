using UnityEngine;
using Xunit;

// One class: the engine stand-in's state is static, so these run one at a time.
public class JobTests
{
    StateMachine sm;

    public JobTests()
    {
        Program.Build();
        sm = Program.runner.GetComponent<StateMachine>();
    }

    [Fact]
    public void FireStartsRunAtHalfSpeed()
    {
        Program.Run("5");
        Assert.False(sm.gameRunning);
        Program.Run("1, Fire1");
        Assert.True(sm.gameRunning);
        Assert.Equal(0.5f, sm.speed);
    }
}
