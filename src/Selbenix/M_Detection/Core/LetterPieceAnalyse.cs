/*
 * Identifies pieces from the triangle formed by three touch points, by matching the triangle's
 * side lengths against a table of known shapes. The constructor fills the inherited selbenixPieces
 * catalogue with one table chosen by GameManager.productType. Each entry gives a shortest side d1,
 * a typical longer side d2 and whether the two longer sides are equal. fillDetectedPieces walks
 * every triple of unused touches, sorts its three distances and asks constructPieceWithDistances
 * for the first catalogue entry that fits. Matches go into detectedPieces and their touches into
 * usedTouches, and every triple tried is reported through callOnPieceRecognized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Selbenix.M_Detection.Core
{
    /// <summary>
    /// Relies on the base class for detectedTouches, usedTouches, detectedPieces, selbenixPieces
    /// and callOnPieceRecognized. The catalogue is filled in the constructor, before
    /// fillDetectedPieces can run; with an empty catalogue every triple would come back with id
    /// "-1".
    /// </summary>
    public class LetterPieceAnalyse : AbstractPieceAnalyse
    {
        /// <summary>
        /// Half-width of the open window around a catalogue d1 that the shortest side must fall in,
        /// in the same unit as the measured distances. For d1 = 15 the shortest side must lie
        /// strictly between 13.5 and 16.5. The Letter table spaces its d1 values 3 apart, so
        /// neighbouring windows only touch at their edges.
        /// </summary>
        private const float TOLERANCE_BASE = 1.5f;
        /// <summary>
        /// Used three ways: as the gap between the two longer sides below which a triangle counts
        /// as isosceles, as the half-width of the window around d2, and, multiplied by 2 and 3, as
        /// the shift and the upper gap bound of the non-isosceles case.
        /// </summary>
        private const float TOLERANCE_COTE = 2f;
        /// <summary>
        /// Pairs touches into pieces greedily. Triples are tried in index order i &lt; j &lt; k, so
        /// the first matching triple wins its three touches and no later triple that reuses any of
        /// them is examined. With n touches it visits n(n-1)(n-2)/6 triples, which is 20 for 6
        /// touches.
        /// </summary>
        protected override void fillDetectedPieces()
        {
            // Reused for each triple and cleared at its end, so indices 0 to 2 always hold the
            // current triple's sides.
            var distanceBetweenPoints = new List<float>(3);
            // Reused buffer for the three touches handed to callOnPieceRecognized; it is cleared
            // after each call.
            var concernedTouchesAsList = new List<Touch>();
            // Counted once before the loops, which then address detectedTouches by position
            // through ElementAt.
            var countOfAllTouches = detectedTouches.Count();

            for (var i = 0; i < countOfAllTouches; i++)
            {
                var firstTouchInTripleTouch = detectedTouches.ElementAt(i);
                for (var j = i + 1; j < countOfAllTouches; j++)
                {
                    var secondTouchInTripleTouch = detectedTouches.ElementAt(j);
                    for (var k = j + 1; k < countOfAllTouches; k++)
                    {
                        var thirdTouchInTripleTouch = detectedTouches.ElementAt(k);
                        // The used check sits in the innermost loop, so a triple is skipped as
                        // soon as any of its touches has joined a piece, including touches taken
                        // earlier in the same outer iteration.
                        if (!usedTouches.Contains(firstTouchInTripleTouch) &&
                            !usedTouches.Contains(secondTouchInTripleTouch) &&
                            !usedTouches.Contains(thirdTouchInTripleTouch))
                        {
                            // Sides are measured between positions converted by
                            // getPointDimensionsInMm; the catalogue values are compared directly
                            // against these distances.
                            distanceBetweenPoints.Add(Vector2.Distance(firstTouchInTripleTouch.position.getPointDimensionsInMm(), secondTouchInTripleTouch.position.getPointDimensionsInMm()));
                            distanceBetweenPoints.Add(Vector2.Distance(firstTouchInTripleTouch.position.getPointDimensionsInMm(), thirdTouchInTripleTouch.position.getPointDimensionsInMm()));
                            distanceBetweenPoints.Add(Vector2.Distance(secondTouchInTripleTouch.position.getPointDimensionsInMm(), thirdTouchInTripleTouch.position.getPointDimensionsInMm()));
                            // Sorting ascending gives the shortest, middle and longest side, the
                            // order constructPieceWithDistances expects, so the result does not
                            // depend on which touch came first.
                            distanceBetweenPoints.Sort();
                            // Each call returns a new piece, so every triple gets its own
                            // candidate object.
                            var letterPiece = constructPieceWithDistances(distanceBetweenPoints[0], distanceBetweenPoints[1], distanceBetweenPoints[2]);
                            // Touches and alpha are set even on an unmatched candidate, because
                            // that candidate is still passed to callOnPieceRecognized below; alpha
                            // is computed from the piece after it carries its touches.
                            letterPiece.setPieceTouches(firstTouchInTripleTouch, secondTouchInTripleTouch, thirdTouchInTripleTouch);
                            letterPiece.alpha = DetectionUtility.getAlpha(letterPiece);

                            // "-1" is the id constructPieceWithDistances leaves in place when no
                            // catalogue entry fits.
                            if (!letterPiece.id.isEqual("-1"))
                            {
                                // At most countOfAllTouches / 3 pieces are kept, using integer
                                // division: 7 touches allow 2 pieces and 2 touches allow none. A
                                // match rejected here, as a duplicate or for being over the cap,
                                // leaves its touches free for later triples.
                                if (!detectedPieces.Contains(letterPiece) && detectedPieces.Count < countOfAllTouches / 3)
                                {
                                    detectedPieces.Add(letterPiece);
                                    // Marking all three touches as used keeps them out of every
                                    // later triple.
                                    usedTouches.Add(firstTouchInTripleTouch);
                                    usedTouches.Add(secondTouchInTripleTouch);
                                    usedTouches.Add(thirdTouchInTripleTouch);
                                }
                            }
                            // Reported for every examined triple, including unmatched candidates
                            // with id "-1" and matches that were not added.
                            concernedTouchesAsList.Add(firstTouchInTripleTouch);
                            concernedTouchesAsList.Add(secondTouchInTripleTouch);
                            concernedTouchesAsList.Add(thirdTouchInTripleTouch);
                            callOnPieceRecognized(concernedTouchesAsList, letterPiece,typeof(LetterPiece));
                            // Both buffers are emptied before the next triple, so its sides and
                            // touches start again at index 0.
                            distanceBetweenPoints.Clear();
                            concernedTouchesAsList.Clear();
                            continue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills selbenixPieces with the table for the current GameManager.productType; a product
        /// type with no case here adds no entries. Each entry holds the expected shortest side d1
        /// and the expected longer side d2, and iso marks pieces whose two longer sides are equal.
        /// Entry order matters because constructPieceWithDistances stops at the first fit.
        /// </summary>
        public LetterPieceAnalyse()
        {
            switch (GameManager.productType)
            {
                // Letter and LetterLow share one table: 26 lower-case letters with d1 of 12, 15 or
                // 18, then 26 capitals and five further capitals with d1 from 21 to 30. Their d2
                // values step by 4, matching the window of plus or minus 2 used in
                // constructPieceWithDistances.
                case NorvovelProductType.Letter:
                case NorvovelProductType.LetterLow:
                    // Two entries may share d1 and d2 when only one of them is iso, as "a" and "o"
                    // do; the side-gap test in constructPieceWithDistances tells them apart.
                    selbenixPieces.Add(new LetterPiece() { id = "a", d1 = 15f, d2 = 22f, iso = false, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "b", d1 = 15f, d2 = 34f, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "c", d1 = 15f, d2 = 26f, iso = false, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "d", d1 = 18f, d2 = 34f, iso = false, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "e", d1 = 18f, d2 = 22f, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "f", d1 = 12f, d2 = 30f, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "g", d1 = 18f, d2 = 38f, iso = false, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "h", d1 = 18f, d2 = 26f, iso = false, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "i", d1 = 12f, d2 = 22f, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "j", d1 = 12f, d2 = 38f, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "k", d1 = 15f, d2 = 30f, iso = false, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "l", d1 = 12f, d2 = 34f, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "m", d1 = 18f, d2 = 34f, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "n", d1 = 18f, d2 = 30f, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "o", d1 = 15f, d2 = 22f, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "p", d1 = 18f, d2 = 30f, iso = false, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "q", d1 = 15f, d2 = 38f, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "r", d1 = 15f, d2 = 26f, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "s", d1 = 15f, d2 = 30f, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "t", d1 = 12f, d2 = 26f, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "u", d1 = 18f, d2 = 26f, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "v", d1 = 12f, d2 = 22f, iso = false, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "w", d1 = 15f, d2 = 34f, iso = false, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "x", d1 = 18f, d2 = 22f, iso = false, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "y", d1 = 18f, d2 = 38f, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "z", d1 = 12f, d2 = 26f, iso = false, isUpper = false });

                    // isUpper is true for every capital in this table and false for every
                    // lower-case entry; the matching in this class never reads it.
                    selbenixPieces.Add(new LetterPiece() { id = "A", d1 = 27f, d2 = 34f, iso = true, isUpper = true });
                    selbenixPieces.Add(new LetterPiece() { id = "B", d1 = 27f, d2 = 38f, iso = false, isUpper = true });
                    selbenixPieces.Add(new LetterPiece() { id = "C", d1 = 24f, d2 = 30f, iso = false, isUpper = true });
                    selbenixPieces.Add(new LetterPiece() { id = "D", d1 = 24f, d2 = 38f, iso = false, isUpper = true });
                    selbenixPieces.Add(new LetterPiece() { id = "E", d1 = 24f, d2 = 42f, iso = true, isUpper = true });
                    selbenixPieces.Add(new LetterPiece() { id = "F", d1 = 21f, d2 = 42f, iso = false, isUpper = true });
                    selbenixPieces.Add(new LetterPiece() { id = "G", d1 = 21f, d2 = 38f, iso = true, isUpper = true });
                    selbenixPieces.Add(new LetterPiece() { id = "H", d1 = 27f, d2 = 30f, iso = false, isUpper = true });
                    selbenixPieces.Add(new LetterPiece() { id = "I", d1 = 21f, d2 = 42f, iso = true, isUpper = true });
                    selbenixPieces.Add(new LetterPiece() { id = "J", d1 = 21f, d2 = 30f, iso = true, isUpper = true });
                    selbenixPieces.Add(new LetterPiece() { id = "K", d1 = 24f, d2 = 42f, iso = false, isUpper = true });
                    selbenixPieces.Add(new LetterPiece() { id = "L", d1 = 21f, d2 = 34f, iso = false, isUpper = true });
                    selbenixPieces.Add(new LetterPiece() { id = "M", d1 = 27f, d2 = 38f, iso = true, isUpper = true });
                    selbenixPieces.Add(new LetterPiece() { id = "N", d1 = 27f, d2 = 30f, iso = true, isUpper = true });
                    selbenixPieces.Add(new LetterPiece() { id = "O", d1 = 24f, d2 = 30f, iso = true, isUpper = true });
                    selbenixPieces.Add(new LetterPiece() { id = "P", d1 = 24f, d2 = 34f, iso = false, isUpper = true });
                    selbenixPieces.Add(new LetterPiece() { id = "Q", d1 = 27f, d2 = 34f, iso = false, isUpper = true });
                    selbenixPieces.Add(new LetterPiece() { id = "R", d1 = 24f, d2 = 38f, iso = true, isUpper = true });
                    selbenixPieces.Add(new LetterPiece() { id = "S", d1 = 21f, d2 = 30f, iso = false, isUpper = true });
                    selbenixPieces.Add(new LetterPiece() { id = "T", d1 = 21f, d2 = 34f, iso = true, isUpper = true });
                    selbenixPieces.Add(new LetterPiece() { id = "U", d1 = 30f, d2 = 38f, iso = true, isUpper = true });
                    selbenixPieces.Add(new LetterPiece() { id = "V", d1 = 24f, d2 = 34f, iso = true, isUpper = true });
                    selbenixPieces.Add(new LetterPiece() { id = "W", d1 = 30f, d2 = 34f, iso = true, isUpper = true });
                    selbenixPieces.Add(new LetterPiece() { id = "X", d1 = 21f, d2 = 26f, iso = true, isUpper = true });
                    selbenixPieces.Add(new LetterPiece() { id = "Y", d1 = 27f, d2 = 42f, iso = true, isUpper = true });
                    selbenixPieces.Add(new LetterPiece() { id = "Z", d1 = 21f, d2 = 38f, iso = false, isUpper = true });

                    // These five extend the capitals; Å, Ä and Ö take d2 = 46, which no earlier
                    // entry in this table uses.
                    selbenixPieces.Add(new LetterPiece() { id = "Å", d1 = 27f, d2 = 46f, iso = true, isUpper = true });
                    selbenixPieces.Add(new LetterPiece() { id = "Ä", d1 = 21f, d2 = 46f, iso = true, isUpper = true });
                    selbenixPieces.Add(new LetterPiece() { id = "Æ", d1 = 30f, d2 = 38f, iso = false, isUpper = true });
                    selbenixPieces.Add(new LetterPiece() { id = "Ö", d1 = 24f, d2 = 46f, iso = true, isUpper = true });
                    selbenixPieces.Add(new LetterPiece() { id = "Ø", d1 = 24f, d2 = 26f, iso = true, isUpper = true });
                    break;
                // JalbeVel and MagicPhonics share the 26 letters and four digraphs listed first,
                // and each then adds its own group below. Their sizes step by 5, so the matching
                // windows of plus or minus 1.5 and plus or minus 2 leave gaps between neighbouring
                // values.
                case NorvovelProductType.JalbeVel:
                case NorvovelProductType.MagicPhonics:
                    selbenixPieces.Add(new LetterPiece() { id = "a", d1 = 20, d2 = 25, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "b", d1 = 20, d2 = 25, iso = false, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "c", d1 = 15, d2 = 35, iso = false, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "d", d1 = 20, d2 = 30, iso = false, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "e", d1 = 25, d2 = 30, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "f", d1 = 15, d2 = 20, iso = false, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "g", d1 = 15, d2 = 35, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "h", d1 = 15, d2 = 25, iso = false, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "i", d1 = 20, d2 = 30, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "j", d1 = 15, d2 = 25, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "k", d1 = 15, d2 = 30, iso = false, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "l", d1 = 15, d2 = 30, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "m", d1 = 25, d2 = 45, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "n", d1 = 20, d2 = 40, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "o", d1 = 25, d2 = 35, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "p", d1 = 25, d2 = 30, iso = false, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "q", d1 = 15, d2 = 40, iso = false, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "r", d1 = 25, d2 = 35, iso = false, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "s", d1 = 25, d2 = 40, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "t", d1 = 20, d2 = 45, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "u", d1 = 20, d2 = 35, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "v", d1 = 25, d2 = 40, iso = false, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "w", d1 = 20, d2 = 35, iso = false, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "x", d1 = 15, d2 = 40, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "y", d1 = 20, d2 = 40, iso = false, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "z", d1 = 15, d2 = 20, iso = true, isUpper = false });

                    selbenixPieces.Add(new LetterPiece() { id = "ee", d1 = 30, d2 = 40, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "oo", d1 = 30, d2 = 45, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "ch", d1 = 35, d2 = 55, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "ng", d1 = 30, d2 = 50, iso = false, isUpper = false });

                    // The product type is checked again because both case labels above lead into
                    // the same block; JalbeVel adds 12 entries here and MagicPhonics adds 20.
                    if (GameManager.productType == NorvovelProductType.JalbeVel)
                    {
                        selbenixPieces.Add(new LetterPiece() { id = "sch", d1 = 30, d2 = 55, iso = true, isUpper = false });
                        selbenixPieces.Add(new LetterPiece() { id = "nk", d1 = 30, d2 = 50, iso = true, isUpper = false });
                        selbenixPieces.Add(new LetterPiece() { id = "aa", d1 = 30, d2 = 35, iso = true, isUpper = false });
                        selbenixPieces.Add(new LetterPiece() { id = "ie", d1 = 35, d2 = 50, iso = true, isUpper = false });
                        selbenixPieces.Add(new LetterPiece() { id = "eu", d1 = 35, d2 = 45, iso = true, isUpper = false });
                        selbenixPieces.Add(new LetterPiece() { id = "oe", d1 = 35, d2 = 40, iso = true, isUpper = false });
                        selbenixPieces.Add(new LetterPiece() { id = "au", d1 = 30, d2 = 45, iso = false, isUpper = false });
                        selbenixPieces.Add(new LetterPiece() { id = "ij", d1 = 30, d2 = 40, iso = false, isUpper = false });
                        selbenixPieces.Add(new LetterPiece() { id = "uu", d1 = 30, d2 = 35, iso = false, isUpper = false });
                        selbenixPieces.Add(new LetterPiece() { id = "ou", d1 = 35, d2 = 50, iso = false, isUpper = false });
                        selbenixPieces.Add(new LetterPiece() { id = "ei", d1 = 35, d2 = 45, iso = false, isUpper = false });
                        selbenixPieces.Add(new LetterPiece() { id = "ui", d1 = 35, d2 = 40, iso = false, isUpper = false });
                    }
                    else if (GameManager.productType == NorvovelProductType.MagicPhonics)
                    {
                        selbenixPieces.Add(new LetterPiece() { id = "ll", d1 = 25, d2 = 55, iso = true, isUpper = false });
                        selbenixPieces.Add(new LetterPiece() { id = "ff", d1 = 25, d2 = 50, iso = true, isUpper = false });
                        selbenixPieces.Add(new LetterPiece() { id = "sh", d1 = 30, d2 = 55, iso = true, isUpper = false });
                        selbenixPieces.Add(new LetterPiece() { id = "ck", d1 = 30, d2 = 50, iso = true, isUpper = false });
                        selbenixPieces.Add(new LetterPiece() { id = "ai", d1 = 30, d2 = 35, iso = true, isUpper = false });
                        selbenixPieces.Add(new LetterPiece() { id = "zz", d1 = 35, d2 = 50, iso = true, isUpper = false });
                        selbenixPieces.Add(new LetterPiece() { id = "th", d1 = 35, d2 = 45, iso = true, isUpper = false });
                        selbenixPieces.Add(new LetterPiece() { id = "oa", d1 = 35, d2 = 40, iso = true, isUpper = false });
                        selbenixPieces.Add(new LetterPiece() { id = "ss", d1 = 40, d2 = 50, iso = true, isUpper = false });
                        selbenixPieces.Add(new LetterPiece() { id = "ure", d1 = 40, d2 = 45, iso = true, isUpper = false });
                        selbenixPieces.Add(new LetterPiece() { id = "ur", d1 = 25, d2 = 55, iso = false, isUpper = false });
                        selbenixPieces.Add(new LetterPiece() { id = "igh", d1 = 25, d2 = 50, iso = false, isUpper = false });
                        selbenixPieces.Add(new LetterPiece() { id = "qu", d1 = 25, d2 = 45, iso = false, isUpper = false });
                        selbenixPieces.Add(new LetterPiece() { id = "ear", d1 = 30, d2 = 55, iso = false, isUpper = false });
                        selbenixPieces.Add(new LetterPiece() { id = "ar", d1 = 30, d2 = 45, iso = false, isUpper = false });
                        selbenixPieces.Add(new LetterPiece() { id = "ow", d1 = 30, d2 = 40, iso = false, isUpper = false });
                        selbenixPieces.Add(new LetterPiece() { id = "or", d1 = 30, d2 = 35, iso = false, isUpper = false });
                        selbenixPieces.Add(new LetterPiece() { id = "air", d1 = 35, d2 = 50, iso = false, isUpper = false });
                        selbenixPieces.Add(new LetterPiece() { id = "er", d1 = 35, d2 = 45, iso = false, isUpper = false });
                        selbenixPieces.Add(new LetterPiece() { id = "oi", d1 = 35, d2 = 40, iso = false, isUpper = false });
                    }
                    break;
                // KieneCijfers uses the same 5-unit grid for 20 numbers and four symbols.
                case NorvovelProductType.KieneCijfers:
                    selbenixPieces.Add(new LetterPiece() { id = "1", d1 = 20, d2 = 25, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "2", d1 = 20, d2 = 25, iso = false, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "3", d1 = 25, d2 = 40, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "4", d1 = 20, d2 = 30, iso = false, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "5", d1 = 25, d2 = 30, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "6", d1 = 20, d2 = 40, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "7", d1 = 25, d2 = 35, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "8", d1 = 25, d2 = 30, iso = false, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "9", d1 = 20, d2 = 30, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "10", d1 = 15, d2 = 25, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "11", d1 = 15, d2 = 30, iso = false, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "12", d1 = 15, d2 = 30, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "13", d1 = 15, d2 = 40, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "14", d1 = 15, d2 = 20, iso = false, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "15", d1 = 15, d2 = 35, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "16", d1 = 15, d2 = 25, iso = false, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "17", d1 = 30, d2 = 35, iso = false, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "18", d1 = 25, d2 = 35, iso = false, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "19", d1 = 15, d2 = 35, iso = false, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "20", d1 = 20, d2 = 35, iso = false, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "+", d1 = 30, d2 = 35, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "-", d1 = 15, d2 = 20, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "=", d1 = 30, d2 = 40, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = ">", d1 = 20, d2 = 35, iso = true, isUpper = false });
                    break;
                // ShapeTogether uses the same grid for 24 shape and colour ids; LetterPiece holds
                // any id here, not only letters.
                case NorvovelProductType.ShapeTogether:
                    selbenixPieces.Add(new LetterPiece() { id = "circle", d1 = 20, d2 = 25, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "oval", d1 = 20, d2 = 25, iso = false, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "red", d1 = 15, d2 = 35, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "square_line", d1 = 15, d2 = 25, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "oval_line", d1 = 25, d2 = 30, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "green", d1 = 20, d2 = 40, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "square", d1 = 25, d2 = 35, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "rectangle", d1 = 25, d2 = 30, iso = false, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "orange", d1 = 20, d2 = 30, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "yellow", d1 = 25, d2 = 40, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "rectangle_line", d1 = 15, d2 = 30, iso = false, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "blue", d1 = 15, d2 = 30, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "triangle", d1 = 15, d2 = 40, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "diamond", d1 = 15, d2 = 20, iso = false, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "circle_line", d1 = 20, d2 = 30, iso = false, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "triangle_line", d1 = 15, d2 = 25, iso = false, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "diamond_line", d1 = 30, d2 = 35, iso = false, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "purple", d1 = 25, d2 = 35, iso = false, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "pentagon", d1 = 15, d2 = 35, iso = false, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "hexagon", d1 = 20, d2 = 35, iso = false, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "brown", d1 = 30, d2 = 35, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "pentagon_line", d1 = 15, d2 = 20, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "hexagon_line", d1 = 30, d2 = 40, iso = true, isUpper = false });
                    selbenixPieces.Add(new LetterPiece() { id = "pink", d1 = 20, d2 = 35, iso = true, isUpper = false });
                    break;
            }
        }

        /// <summary>
        /// Takes the triangle's sides sorted as shortest, middle and longest, and returns a new
        /// piece carrying the first catalogue entry that fits, or id "-1" if none does.
        /// </summary>
        private LetterPiece constructPieceWithDistances(float _d1, float _d2, float _d3)
        {
            // The unmatched default keeps the measured shortest and middle sides in d1 and d2; d3
            // is set only on a match.
            var result = new LetterPiece() { id = "-1", d1 = _d1, d2 = _d2 };
            foreach (LetterPiece item in selbenixPieces)
            {
                // The interval is open, so a shortest side of exactly 16.5 misses an entry with d1
                // = 15.
                if (_d1 > item.d1 - TOLERANCE_BASE && _d1 < item.d1 + TOLERANCE_BASE)
                {
                    // A gap under 2 between the two longer sides counts as isosceles. Example:
                    // sides 15.3, 21.8 and 22.6 give a gap of 0.8 and a mean of 22.2, which lies
                    // between 20 and 24. In the Letter table "a" is passed over as not iso, and
                    // "o" (15, 22, iso) is returned.
                    if (_d3 - _d2 < TOLERANCE_COTE)
                    {
                        // This is set on the result as soon as any entry's d1 fits, even if no
                        // entry then matches.
                        result.iso = true;
                        if (item.iso && (_d2 + _d3) / 2 < item.d2 + TOLERANCE_COTE && (_d2 + _d3) / 2 > item.d2 - TOLERANCE_COTE)
                        {
                            result.id = item.id;
                            result.d3 = _d3;                            
                            break;
                        }
                    }
                    else if (_d3 - _d2 < TOLERANCE_COTE * 3 && _d3 - _d2 > TOLERANCE_COTE)
                    {
                        // Subtracting 2 × TOLERANCE_COTE and halving gives the mean of the longer
                        // sides minus 2, so a non-iso entry fits a middle side near d2 with a
                        // longest side about 4 longer. Example: sides 15.2, 22.5 and 26.0 give a
                        // gap of 3.5 and (22.5 + 26.0 - 4) / 2 = 22.25, which lies between 20 and
                        // 24, so "a" (15, 22, not iso) matches.
                        if (!item.iso && (_d2 + _d3 - TOLERANCE_COTE*2) / 2 < item.d2 + TOLERANCE_COTE && (_d2 + _d3 - TOLERANCE_COTE * 2) / 2 > item.d2 - TOLERANCE_COTE)
                        {
                            result.id = item.id;
                            result.d3 = _d3;
                            // Stopping at the first fit means catalogue order decides between any
                            // entries whose windows would both accept the same triangle.
                            break;
                        }
                    }
                }                
            }
            return result;
        }
    }
}
