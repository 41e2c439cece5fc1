using Xunit;
public class PruebaHumo { [Fact] public void Uno() { Assert.True(true); } }
