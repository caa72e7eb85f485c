// Replacement for Anti-Cheat Toolkit's obscured types (CodeStage.AntiCheat.ObscuredTypes): values kept
// masked with a per-instance key; the key and the masked value are the saved fields, so a loaded value
// decodes to what was saved.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    internal static class ObscuredKeys
    {
        // A fresh, non-zero key for each new value.
        public static int Next() => System.Random.Shared.Next(1, int.MaxValue);
    }

    [Serializable]
    public struct ObscuredInt : IEquatable<ObscuredInt>
    {
        [SerializeField] private int key;
        [SerializeField] private int masked;

        private ObscuredInt(int value)
        {
            key = ObscuredKeys.Next();
            masked = value ^ key;
        }

        // default(ObscuredInt) has key 0 and masked 0, so it reads 0.
        private int Decrypt() => masked ^ key;

        public static implicit operator ObscuredInt(int value) => new ObscuredInt(value);
        public static implicit operator int(ObscuredInt value) => value.Decrypt();

        public static ObscuredInt operator ++(ObscuredInt value) => new ObscuredInt(value.Decrypt() + 1);
        public static ObscuredInt operator --(ObscuredInt value) => new ObscuredInt(value.Decrypt() - 1);

        public override string ToString() => Decrypt().ToString();
        public string ToString(string format) => Decrypt().ToString(format);

        public bool Equals(ObscuredInt other) => Decrypt() == other.Decrypt();
        public override bool Equals(object obj) => obj is ObscuredInt other && Equals(other);
        public override int GetHashCode() => Decrypt().GetHashCode();
    }

    [Serializable]
    public struct ObscuredBool : IEquatable<ObscuredBool>
    {
        private const int TrueMask = 0x2A5C31;

        [SerializeField] private int key;
        [SerializeField] private int masked;

        private ObscuredBool(bool value)
        {
            key = ObscuredKeys.Next();
            masked = (value ? TrueMask : 0) ^ key;
        }

        // default(ObscuredBool) has key 0 and masked 0, so it reads false.
        private bool Decrypt() => (masked ^ key) != 0;

        public static implicit operator ObscuredBool(bool value) => new ObscuredBool(value);
        public static implicit operator bool(ObscuredBool value) => value.Decrypt();

        public override string ToString() => Decrypt().ToString();

        public bool Equals(ObscuredBool other) => Decrypt() == other.Decrypt();
        public override bool Equals(object obj) => obj is ObscuredBool other && Equals(other);
        public override int GetHashCode() => Decrypt().GetHashCode();
    }

    [Serializable]
    public sealed class ObscuredString : IEquatable<ObscuredString>
    {
        [SerializeField] private int key;
        // Each character masked with the key; null stands for a null string.
        [SerializeField] private int[] masked;

        // For the loader, which fills the fields.
        private ObscuredString()
        {
        }

        private ObscuredString(string value)
        {
            key = ObscuredKeys.Next();
            masked = new int[value.Length];
            for (int i = 0; i < value.Length; i++)
                masked[i] = value[i] ^ Mask(i);
        }

        // A different mask for each position, derived from the key.
        private int Mask(int index) => key ^ unchecked(index * (int)0x9E3779B1);

        private string Decrypt()
        {
            if (masked == null)
                return null;
            char[] chars = new char[masked.Length];
            for (int i = 0; i < chars.Length; i++)
                chars[i] = (char)(masked[i] ^ Mask(i));
            return new string(chars);
        }

        public static implicit operator ObscuredString(string value) => value == null ? null : new ObscuredString(value);
        public static implicit operator string(ObscuredString value) => value?.Decrypt();

        public override string ToString() => Decrypt();

        public bool Equals(ObscuredString other) => other is not null && Decrypt() == other.Decrypt();
        public override bool Equals(object obj) => obj is ObscuredString other && Equals(other);
        public override int GetHashCode() => Decrypt()?.GetHashCode() ?? 0;
    }
}
