/*
 * Simple ICommand whose Execute raises Executed with this command as sender and empty event args,
 * and does nothing when no handler is attached; Name, Description and ToolTip are plain settable
 * properties.
 */
using System;

namespace LanraFen.Services.Interface
{
    public class Command : ICommand
    {
        public event EventHandler Executed;
        public void Execute()
        {
            if (Executed != null)
            {
                Executed(this, new EventArgs());
            }
        }

        private string _Name;
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }


        private string _Description;
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }
        

        private string _ToolTip;
        public string ToolTip
        {
            get { return _ToolTip; }
            set { _ToolTip = value; }
        }
    }
}
