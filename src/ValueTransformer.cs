/*
 * Maps an input value through a chain of ITransformer segments laid end to end. Transform scales
 * the input from InputRange to 0..1. RawTransform then finds the segment covering that point,
 * using each segment's Size share of the total, and passes it a local 0..1 value. Each segment
 * starts where the one before it ends, and the first starts at StartValue. Changes either update
 * this chain directly or call OnTransformerDataChanged, which rebuilds the start values and the
 * total size.
 */
using System;
using System.Collections.Generic;

public class ValueTransformer {
    public delegate void TransformerCallback();

    [Serializable]
    public class Range {
        public float Start;
        public float End;

        public Range(float start, float end) {
            this.Start = start;
            this.End = end;
        }

        public static Range Default {
            get {
                return new Range(0, 1);
            }
        }

        /// <summary>
        /// Maps 0..1 onto Start..End; Start 10, End 0 and t 0.25 give 7.5.
        /// </summary>
        public float Transform01(float t) {
            if (t < 0 || t > 1) {
                throw new ArgumentOutOfRangeException("t must be in the range [0.0, 1.0]");
            }
            return Start + (End - Start) * t;
        }

        /// <summary>
        /// Inverse of Transform01: Start 10, End 0 and t 7.5 give (7.5 - 10) / (0 - 10) = 0.25. The
        /// bounds check accepts reversed ranges by swapping which end is the minimum.
        /// </summary>
        public float TransformRange(float t) {
            if (Start < End) {
                if (t < Start || t > End) {
                    throw new ArgumentOutOfRangeException("t must be in the range [start, end]");
                }
            } else {
                if (t < End || t > Start) {
                    throw new ArgumentOutOfRangeException("t must be in the range [start, end]");
                }
            }
            return (t - Start) / (End - Start);
        }
    }

    /// <summary>
    /// Sum of all segment sizes; RawTransform divides by it to find the segment boundaries.
    /// </summary>
    private uint totalTransformSize;
    private Range inputRange;
    private float startValue;

    /// <summary>
    /// The list field's initializer has already run when AddTransformer is called, so the default
    /// instance starts with one linear segment of size 5, starting from 0.
    /// </summary>
    public ValueTransformer()
        : this(Range.Default, 0f) {
        this.AddTransformer(new LinearTransformer { _Size = 5 });
    }

    public List<ITransformer> transformers = new List<ITransformer>();

    public ValueTransformer(Range inputRange, float startValue) {
        if (inputRange == null) {
            throw new ArgumentNullException("inputRange");
        }
        this.inputRange = inputRange;
        this.startValue = startValue;
    }

    public Range InputRange {
        get { return this.inputRange; }
        set {
            if (value == null) {
                throw new ArgumentNullException("value");
            }
            this.inputRange = value;
        }
    }

    public int Count { get { return this.transformers.Count; } }

    public float StartValue {
        get { return this.startValue; }
        set {
            this.startValue = value;
            // A new start value shifts where every segment starts, so the chain is rebuilt.
            this.OnTransformerDataChanged();
        }
    }

    public float EndValue {
        get {
            if (this.Count == 0) {
                throw new InvalidOperationException("Can only get the end value when transformers are present.");
            }
            return this.transformers[this.Count - 1].EndValue;
        }
    }

    public void AddTransformer(ITransformer transformer) {
        if (transformer == null) {
            throw new ArgumentNullException("transformer");
        }
        if (transformer.Size == 0) {
            throw new ArgumentException("Invalid ITransform object. The size can't be zero.");
        }

        // The first segment starts at the chain's start and later ones continue from the current
        // end, so the curve has no jumps.
        if (this.Count == 0) {
            transformer.StartValue = this.StartValue;
        } else {
            transformer.StartValue = this.EndValue;
        }

        this.totalTransformSize += transformer.Size;
        // Lets a segment report size changes so the total and the start values are rebuilt.
        transformer.OnSizeChanged += this.OnTransformerDataChanged;
        this.transformers.Add(transformer);
    }

    public void AddTransformer(ITransformer transformer, int insertIndex) {
        if (insertIndex < 0 || insertIndex > this.Count) {
            throw new ArgumentOutOfRangeException("insertIndex");
        }
        if (transformer == null) {
            throw new ArgumentNullException("transformer");
        }
        if (transformer.Size == 0) {
            throw new ArgumentException("Invalid ITransform object. The size can't be zero.");
        }

        // Appending takes the simple path. An insert in the middle relies on the rebuild to fix
        // the start values and the total size, which is why the total is not added here.
        if (insertIndex == this.Count) {
            this.AddTransformer(transformer);
        } else {
            transformer.OnSizeChanged += this.OnTransformerDataChanged;
            this.transformers.Insert(insertIndex, transformer);
            this.OnTransformerDataChanged();
        }
    }

    public void RemoveTransformer(int index) {
        if (index < 0 || index > this.Count) {
            throw new ArgumentOutOfRangeException("index");
        }

        // Unsubscribes before removal so the removed segment can no longer trigger rebuilds of
        // this chain.
        this.transformers[index].OnSizeChanged -= this.OnTransformerDataChanged;
        this.transformers.RemoveAt(index);
        this.OnTransformerDataChanged();
    }

    public void RemoveTransformer(ITransformer transformer) {
        if (this.transformers.Remove(transformer)) {
            transformer.OnSizeChanged -= this.OnTransformerDataChanged;
        }
        // Runs even when the segment was not found, and then only recomputes the same values.
        this.OnTransformerDataChanged();
    }

    public void Clear() {
        // Drops the subscriptions so the cleared segments stop calling back into this object.
        foreach (ITransformer transformer in this.transformers) {
            transformer.OnSizeChanged -= this.OnTransformerDataChanged;
        }
        this.transformers.Clear();
        this.totalTransformSize = 0;
    }

    public float Transform(float t) {
        return this.RawTransform(this.InputRange.TransformRange(t));
    }

    public float Transform(float t, Range range) {
        if (range == null) {
            throw new ArgumentNullException("range");
        }
        return this.RawTransform(range.TransformRange(t));
    }

    public float RawTransform(float t) {
        if (this.Count == 0) {
            throw new InvalidOperationException("Can't transform a value without a transformer.");
        }
        if (t < 0 || t > 1) {
            throw new ArgumentOutOfRangeException("t", "Has to be inside the range [0, 1].");
        }

        // With segment sizes 2 and 3 (total 5) and t 0.5, targetSize is 2.5 and compareSize
        // truncates to 2.
        float targetSize = (float)this.totalTransformSize * t;
        uint compareSize = (uint)targetSize; 

        // When t = 1
        if (compareSize == this.totalTransformSize) {
            return this.EndValue;
        }

        uint currentSize = 0;
        foreach (ITransformer transformer in this.transformers) {
            currentSize += transformer.Size;
            // The first segment whose running size passes compareSize covers t. In the example,
            // the first segment ends at 2, which is not past 2, so the second segment (ending at
            // 5) is chosen.
            if (currentSize > compareSize) {
                float currentTReference = (float)(currentSize - transformer.Size) / (float)this.totalTransformSize;
                float newTReference = (float)currentSize / (float)this.totalTransformSize;

                // Rescales t to the chosen segment; in the example its bounds are 0.4 and 1.0,
                // giving (0.5 - 0.4) / 0.6 ≈ 0.167.
                t = (t - currentTReference) / (newTReference - currentTReference);

                return transformer.Transform(t);
            }
        }

        throw new Exception("Unexpected error in ValueTransformer.");
    }

    /// <summary>
    /// Walks the segments in order, giving each the previous segment's end as its start, and sums
    /// their sizes; any change to order, membership, sizes or StartValue needs this pass to keep
    /// RawTransform's boundaries right.
    /// </summary>
    private void OnTransformerDataChanged() {
        this.totalTransformSize = 0;

        float newStartValue = this.startValue;
        for (int i = 0; i < this.Count; i++) {
            this.transformers[i].StartValue = newStartValue;
            newStartValue = this.transformers[i].EndValue;
            this.totalTransformSize += this.transformers[i].Size;
        }
    }
}
