/*
 * Checks how a DaliScene reports property changes in its two batching modes. Between
 * BeginTransaction and EndTransaction, changes are held and each changed property is announced
 * once when the transaction ends, in the order of first change. Between BeginUpdate and EndUpdate,
 * nested or not, changes are applied with no announcement. Once either mode has ended, setters
 * announce again, and assigning an unchanged value announces nothing.
 */
using System.Collections.Generic;
using Dratalix.CS.DaliGwDca;
using Xunit;

namespace Dalnorio.CS.DaliGwDca.Tests
{
    //! A DALI object's changes as its listeners see them (the managers save on 'Name' changes):
    //! a transaction announces each changed property once when it ends, an update (also nested) announces nothing.
    public class DaliSceneChangeTests
    {
        [Fact]
        public void TransactionAnnouncesEachChangeOnceAtItsEnd()
        {
            DaliScene scene = new DaliScene("Scene 1", 1, 0);
            List<string> liChanged = new List<string>();
            scene.PropertyChanged += (sender, e) => liChanged.Add(e.PropertyName);

            scene.BeginTransaction();
            scene.Name = "Evening";
            scene.Number = 2;
            scene.Name = "Evening 2";
            // While the transaction is open no PropertyChanged is raised.
            Assert.Empty(liChanged);
            scene.EndTransaction();

            // Name changed twice but is announced once, and before Number, because it changed
            // first.
            Assert.Equal(new[] { "Name", "Number" }, liChanged);
            Assert.Equal("Evening 2", scene.Name);

            liChanged.Clear();
            // Assigning the value the scene already holds raises no event.
            scene.Name = "Evening 2";
            Assert.Empty(liChanged);
        }

        [Fact]
        public void UpdateChangesSilentlyEvenWhenNested()
        {
            DaliScene scene = new DaliScene("Scene 1", 1, 0);
            List<string> liChanged = new List<string>();
            scene.PropertyChanged += (sender, e) => liChanged.Add(e.PropertyName);

            scene.BeginUpdate();
            scene.BeginUpdate();
            scene.Name = "Night";
            // The inner EndUpdate does not end the silence; only the outermost one does, so the
            // KnxSceneNumber change below is not announced either.
            scene.EndUpdate();
            scene.KnxSceneNumber = 5;
            scene.EndUpdate();

            Assert.Empty(liChanged);
            Assert.Equal("Night", scene.Name);
            // IsActive is true after KnxSceneNumber was set to 5 during the silent update.
            Assert.True(scene.IsActive);

            // After the last EndUpdate, changes are announced one by one again.
            scene.Name = "Morning";
            Assert.Equal(new[] { "Name" }, liChanged);
        }
    }
}
