using System.Collections.Generic;
using Common;
using Xunit;

namespace Tests.Common
{
    public class NotifyPropertyChangedBaseTests
    {
        private class Item : NotifyPropertyChangedBase
        {
            private int state;
            public int State { get { return state; } set { state = value; RaisePropertyChanged(() => State); } }
            public string Name { set { RaisePropertyChanged(); } }
        }

        [Fact]
        public void RaisesByExpressionAndMemberNameAndHoldsThemWhileUpdating()
        {
            var item = new Item();
            var raised = new List<string>();
            item.PropertyChanged += (s, e) => raised.Add(e.PropertyName);

            item.State = 1;
            item.Name = "x";
            Assert.Equal(new[] { "State", "Name" }, raised);

            raised.Clear();
            NotifyPropertyChangedBase.BeginUpdating();
            NotifyPropertyChangedBase.BeginUpdating();
            item.State = 2;
            item.State = 3;
            NotifyPropertyChangedBase.EndUpdating();
            Assert.Empty(raised);
            NotifyPropertyChangedBase.EndUpdating();
            Assert.Equal(new[] { "State" }, raised);
        }
    }
}
