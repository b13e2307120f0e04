/*
 * Holds one flywheel's values as bindable properties, split by the comments into telemetry
 * readings and settings. Every setter stores the new value and then raises PropertyChanged with
 * its own property name, so a bound view refreshes on each assignment, even when the value equals
 * the old one. The class does no parsing, scaling or range checking of its own, so whatever code
 * fills it must convert raw data before assigning.
 */
using System;
using System.ComponentModel;

namespace ALMENEX.DataClass
{
    /// <summary>
    /// Change notification is written out in each setter rather than through a shared helper, so a
    /// new property must repeat the null check and its own name string.
    /// </summary>
    public class FWData : INotifyPropertyChanged
    {
        //遥测
        private string workmode; //工作模式
        private double current; //飞轮电流
        private double momnent; //动量轮转速
        private double speed; //飞轮转速
        private double temperature; //飞轮温度
        /// <summary>
        /// Unsigned 32-bit, so the count runs from 0 to 4294967295 and cannot be negative.
        /// </summary>
        private UInt32 serialNum; //飞轮工作序数，标识当前工作状态已经执行指令的条数
        /// <summary>
        /// Kept as text rather than a number, so any duration formatting has to happen before
        /// assignment.
        /// </summary>
        private string productTime; //飞轮以后工作状态持续时间
        private UInt32 startNum; //飞轮重启次数
        private UInt32 worktime; //飞轮工作总时间

        //设置
        private int setWorkmode;
        private double setCurrent;
        private double setMoment;
        /// <summary>
        /// Int16 limits the set speed to -32768..32767; a wider value has to be narrowed by the
        /// caller before it can be assigned.
        /// </summary>
        private Int16 setSpeed;


        /// <summary>
        /// Null until a listener subscribes. Each setter checks it before raising, so with no
        /// subscribers a set only stores the value.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        //遥测
        public string Workmode
        {
            get
            {
                return workmode;
            }
            set
            {
                workmode = value;
                if (this.PropertyChanged != null)
                {
                    // The event argument must match the property name exactly. A binding to
                    // Workmode refreshes only when this text is the same as the name.
                    PropertyChanged(this, new PropertyChangedEventArgs("Workmode"));
                }
            }
        }//工作模式  

        public double Current
        {
            get
            {
                return current;
            }
            set
            {
                current = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Current"));
                }
            }
        }//飞轮电流 

        public double Momnent
        {
            get
            {
                return momnent;
            }
            set
            {
                momnent = value;
                if (this.PropertyChanged != null)
                {
                    // The event name keeps the spelling Momnent to match the property. Renaming
                    // one without the other leaves bindings to this value without updates.
                    PropertyChanged(this, new PropertyChangedEventArgs("Momnent"));
                }
            }
        }//动量轮转速      

        public double Speed
        {
            get
            {
                return speed;
            }
            set
            {
                speed = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Speed"));
                }
            }
        } //飞轮转速  

        public double Temperature
        {
            get
            {
                return temperature;
            }
            set
            {
                temperature = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Temperature"));
                }
            }
        }//飞轮温度 

        public UInt32 SerialNum
        {
            get
            {
                return serialNum;
            }
            set
            {
                // The sequence number is stored as given, with no check that it only increases.
                serialNum = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("SerialNum"));
                }
            }
        }//飞轮工作序数，标识当前工作状态已经执行指令的条数  

        public string ProductTime
        {
            get
            {
                return productTime;
            }
            set
            {
                productTime = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("ProductTime"));
                }
            }
        } //飞轮以后工作状态持续时间

        public UInt32 StartNum
        {
            get
            {
                return startNum;
            }
            set
            {
                startNum = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("StartNum"));
                }
            }
        } //飞轮重启次数  

        public UInt32 Worktime
        {
            get
            {
                return worktime;
            }
            set
            {
                worktime = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Worktime"));
                }
            }
        }  //飞轮工作总时间  

        //设置
        public int SetWorkmode
        {
            get
            {
                return setWorkmode;
            }
            set
            {
                // Setting properties raise the same event as telemetry properties, so a listener
                // cannot tell the two groups apart except by name.
                setWorkmode = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("SetWorkmode"));
                }
            }
        } //工作模式  

        public double SetCurrent
        {
            get
            {
                return setCurrent;
            }
            set
            {
                setCurrent = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("SetCurrent"));
                }
            }
        } //工作电流

        public double SetMoment
        {
            get
            {
                return setMoment;
            }
            set
            {
                setMoment = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("SetMoment"));
                }
            }
        }//工作转矩  

        public Int16 SetSpeed
        {
            get
            {
                return setSpeed;
            }
            set
            {
                // Like the other setters, this one raises the event even when the speed is
                // unchanged.
                setSpeed = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("SetSpeed"));
                }
            }
        } //工作转速  
    }
}
