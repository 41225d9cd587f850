/*
 * Random helpers drawing from the frame's deterministic RNG; the coin and range helpers use
 * f.Global->RngSession, while Shuffle uses f.RNG.
 */
using System;
using Photon.Deterministic;

namespace Quantum.Retimed.Util {
    public static class RandomUtil {
        public static unsafe bool RandomBool(Frame f) {
            return f.Global->RngSession.Next() < FP._0_50;
        }
        public static unsafe int RandomSign(Frame f) {
            return (f.Global->RngSession.Next() < FP._0_50) ? -1 : 1;
        }

        /// <summary>
        /// Returns a pseudo-randomly generated Int32 from f.Global->RngSession.Next() that lies between the min and max
        /// values but does not equal the exclude value.
        /// </summary>
        public static unsafe int Range(Frame f, int min, int max, int exclude) {
            // A draw at or above exclude moves up by one, so exclude never comes back: with min 0,
            // max 5 and exclude 2, a draw of 2 returns 3 and a draw of 3 returns 4.
            var result = f.Global->RngSession.Next(min, max- 1);
            if (result >= exclude) {
                result += 1;
            } 
            return result;
        }
        
        public static unsafe void Shuffle<T>(this T[] array, Frame f, int startIndex, int length) {
            // Swaps each slot from startIndex with one drawn from itself to the end of the slice;
            // the last slot needs no turn of its own.
            for (var i = startIndex; i < startIndex + length - 1; ++i) {
                int randomIndex = f.RNG->Next(i, startIndex + length);
                T temp = array[i];
                array[i] = array[randomIndex];
                array[randomIndex] = temp;
            }
        }
        public static void Shuffle<T>(this T[] array, Frame f) {
            array.Shuffle(f, 0, array.Length);
        }
    }
}
