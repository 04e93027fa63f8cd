using System.Collections.Generic;
using ObraLia;
using Xunit;

namespace StereoStitchLive_windows.Tests
{
    public class CommandArgumentsListTests
    {
        [Fact]
        public void KnownKeysMissingValuesAndRepeatedKeys()
        {
            CommandArgumentsList list = new CommandArgumentsList();
            list.SetKnownKeys(new[] { "-a", "-b" });

            Assert.True(list.ParseArgumentsList(new List<string> { "-x", "-a", "1", "-y", "2", "-b" }));
            Assert.Equal(new[] { "-a", "-b" }, list.GetKeys());
            Assert.Equal("1", list.GetArgument("-a"));
            // A key given without a value is there, with null for its value.
            Assert.True(list.HasArgument("-b"));
            Assert.Null(list.GetArgument("-b"));
            Assert.False(list.HasArgument("-y"));

            // A repeated key fails the whole list and clears what was parsed.
            Assert.False(list.ParseArgumentsList(new List<string> { "-a", "1", "-a", "2" }));
            Assert.Equal(0, list.GetKeysLength());

            // Without known keys every token is taken as a key.
            list.ResetKnownKeys();
            Assert.True(list.ParseArgumentsList(new List<string> { "-y", "2", "x" }));
            Assert.Equal(new[] { "-y", "x" }, list.GetKeys());
        }
    }
}
