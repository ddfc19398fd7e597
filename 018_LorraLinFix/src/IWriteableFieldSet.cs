/*
 * Setter surface for writing typed values into a FIX field set by FieldTag, with one method per
 * value type and Remove to drop a tag.
 */
using System;
using System.Collections.Generic;

namespace LorraLin.Fix
{
    public interface IWriteableFieldSet
    {
        #region Methods

        void SetData(FieldTag fieldTag, IData data);

        void SetInt(FieldTag fieldTag, int value);

        /// <summary>
        /// The int?, double? and bool? overloads sit beside the plain ones, so nullable properties
        /// such as IMessage.MsgSeqNum can be passed straight through.
        /// </summary>
        void SetInt(FieldTag fieldTag, int? value);

        void SetLong(FieldTag fieldTag, long value);

        /// <summary>
        /// Each call names its own unknown member, since the enums here use different ones: 255, 0,
        /// -1 or int.MinValue.
        /// </summary>
        void SetIntEnum<T>(FieldTag fieldTag, T value, T unknownValue) where T : struct;

        void SetCodedInt(FieldTag fieldTag, int value);

        void SetCodedIntEnum<T>(FieldTag fieldTag, T value, T unknownValue) where T : struct;

        /// <summary>
        /// The list form matches multi-valued properties such as IOrder.ExecInsts.
        /// </summary>
        void SetCodedIntEnumArray<T>(FieldTag fieldTag,
          IList<T> value) where T : struct;

        void SetFloat(FieldTag fieldTag, float value);

        void SetDouble(FieldTag fieldTag, double value);

        void SetDouble(FieldTag fieldTag, double? value);

        void SetString(FieldTag fieldTag, String value);

        void SetChar(FieldTag fieldTag, char value);

        void SetBool(FieldTag field, bool value);

        void SetBool(FieldTag field, bool? value);

        void SetByteArray(FieldTag field, byte[] value);

        void SetTime(FieldTag fieldTag, DateTime value);

        void SetDateTime(FieldTag fieldTag, DateTime value);

        void SetDate(FieldTag fieldTag, DateTime value);

        /// <summary>
        /// Remove returns a bool, unlike the void setters.
        /// </summary>
        bool Remove(FieldTag fieldTag);

        #endregion
    }
}
