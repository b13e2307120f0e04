/*
 * Holds bindable status text, raising PropertyChanged on every assignment and replacing text of
 * 300 or more characters with a fixed in-progress message.
 */
using System.ComponentModel;

namespace ALMENEX.ViewWindows
{
    public class TestState:INotifyPropertyChanged
    {
        private string testStateString;
        public string TestStateString
        {
            get { return testStateString; }
            set
            {
                testStateString = value;
                // Null passes through unchanged; a 299-character string is kept and a
                // 300-character one is replaced.
                if ((testStateString!=null ) && testStateString.Length >= 300)
                {
                    testStateString = "* 正在测试.....";
                }


                if (this.PropertyChanged!=null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("TestStateString"));
                }
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
