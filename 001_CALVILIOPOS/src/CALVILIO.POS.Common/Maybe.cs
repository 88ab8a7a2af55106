/*
 * Wraps a value that may be missing, with one shared Empty instance per type that every missing
 * value refers to. From, the implicit conversion and ToMaybe turn null into Empty, so a present
 * Maybe never holds null. Convert, GetValueOr, Apply and Match run the given delegate only on the
 * side that applies. Equality and hashing treat all empty values alike.
 */
using System;
using System.Collections.Generic;

namespace CALVILIO.POS.Common
{
    /// <summary>
    /// A value that may be missing. Empty is the only missing value, so two empty values are equal;
    /// two present values are equal when their values are.
    /// </summary>
    public sealed class Maybe<T> : IEquatable<Maybe<T>>
    {
        public static readonly Maybe<T> Empty = new Maybe<T>(default(T), false);

        private readonly T value;
        private readonly bool hasValue;

        /// <summary>
        /// Private, so From and Empty are the only ways to build one, which keeps the null rule.
        /// </summary>
        private Maybe(T value, bool hasValue)
        {
            this.value = value;
            this.hasValue = hasValue;
        }

        public static Maybe<T> From(T value)
        {
            return value == null ? Empty : new Maybe<T>(value, true);
        }

        public bool HasValue
        {
            get { return hasValue; }
        }

        public Maybe<TResult> Convert<TResult>(Func<T, TResult> converter)
        {
            // The result goes through From, so a converter returning null gives Empty: a
            // Maybe<string> holding "x" converted by s => null is empty.
            return hasValue ? Maybe<TResult>.From(converter(value)) : Maybe<TResult>.Empty;
        }

        public Maybe<TResult> Convert<TResult>(Func<T, Maybe<TResult>> converter)
        {
            // A converter that returns a null Maybe instead of Empty is mapped to Empty.
            return hasValue ? converter(value) ?? Maybe<TResult>.Empty : Maybe<TResult>.Empty;
        }

        public T GetValueOr(T defaultValue)
        {
            return hasValue ? value : defaultValue;
        }

        public T GetValueOr(Func<T> defaultValue)
        {
            // The fallback delegate runs only when the value is missing.
            return hasValue ? value : defaultValue();
        }

        public void Apply(Action<T> action)
        {
            if (hasValue)
                action(value);
        }

        public void Match(Action empty, Action<T> present)
        {
            if (hasValue)
                present(value);
            else
                empty();
        }

        public bool Equals(Maybe<T> other)
        {
            if (ReferenceEquals(other, null))
                return false;
            // Empty equals only empty, and GetHashCode returns 0 for it to match.
            if (!hasValue || !other.hasValue)
                return hasValue == other.hasValue;
            return EqualityComparer<T>.Default.Equals(value, other.value);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Maybe<T>);
        }

        public override int GetHashCode()
        {
            return hasValue ? EqualityComparer<T>.Default.GetHashCode(value) : 0;
        }

        public static bool operator ==(Maybe<T> left, Maybe<T> right)
        {
            return ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);
        }

        public static bool operator !=(Maybe<T> left, Maybe<T> right)
        {
            return !(left == right);
        }

        public static implicit operator Maybe<T>(T value)
        {
            return From(value);
        }
    }

    public static class MaybeExtensions
    {
        /// <summary>Null becomes Maybe.Empty.</summary>
        public static Maybe<T> ToMaybe<T>(this T value) where T : class
        {
            return Maybe<T>.From(value);
        }
    }
}
