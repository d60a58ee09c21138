/*
 * Exception for a step position outside an allowed range, keeping both bounds as properties and
 * writing them into serialized data next to the base exception's fields.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace ValleRio.Device
{
	/// <summary>
	/// Exception class for out of range Step positions.
	/// </summary>
	[Serializable]
	public sealed class PositionOutOfRangeException : ArgumentOutOfRangeException, ISerializable
    {
        public PositionOutOfRangeException()
            : base()
        {
            
        }
        /// <summary>
        /// For example, an actual of 250 with a max of 200 gives a message ending "[250] is outside
        /// the allowable range of [0] to [200] steps."; min defaults to zero.
        /// </summary>
        public PositionOutOfRangeException(string paramName, int actual, int max, int min = 0)
            : base(paramName, actual, "The specified position [" + actual + "] is outside the allowable range of [" + min + "] to [" + max + "] steps.")
        {
            this.MinValue = min;
            this.MaxValue = max;
        }

		public int MaxValue { get; private set; }

        public int MinValue { get; private set; }

        #region Serialization 

        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // A null info is rejected before the base call touches it.
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            base.GetObjectData(info, context);
            // These two bounds are written alongside the base exception's data.
            info.AddValue("MaxValue", this.MaxValue, typeof(Int32));
            info.AddValue("MinValue", this.MinValue, typeof(Int32));
        }

        #endregion
    }
}
