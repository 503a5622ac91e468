/*
 * Decodes a 93-byte block into fifteen six-byte packages plus an operation-time counter. The whole
 * block is reversed first, so the packages are sliced from the first 90 bytes of the reversed copy
 * and the counter from its last three. The counter is attached only to the final package. Any
 * failure, including a wrong length, leaves as an AnswerParserException.
 */
using System.Linq;
using System.Collections.Generic;
using BluetoothLE.Core.BusinessLayer.DataStructures;
using Foundation.Core.BusinessLayer.AnswerParser;
using Foundation.Core.BusinessLayer.Logger;

namespace BluetoothLE.Core.BusinessLayer.AnswerParser
{
    public class Fb4HParser
    {
        private const string LogTag = "Fb4HParser";

        private readonly AnswerParserUtils _answerParserUtils;

        public Fb4HParser(AnswerParserUtils answerParserUtils)
        {
            _answerParserUtils = answerParserUtils;
        }

        public object ParseFb4H(byte[] answerData)
        {
            try
            {
                if (answerData != null && 93 == answerData.Length)
                {
                    IList <byte> totalAnswerData = answerData.ToList();
                    // After reversal, package i covers original bytes 92-6i down to 87-6i. So
                    // package 0 is the last six original bytes backwards, and package 14 is
                    // original bytes 8 down to 3.
                    totalAnswerData = totalAnswerData.Reverse().ToList();

                    IList<Fb4HPackage> fb4HPackages = new List<Fb4HPackage>();
                    IList<byte> tmpList = totalAnswerData.Take(90).ToList();
                    for (int i = 0; i < 15; i++)
                    {
                        var singlePackageData = tmpList.Skip(i * 6).Take(6).ToArray();
                        var fb4hPackage = ConvertSinglePackageToFb4HPackage(singlePackageData);
                        fb4HPackages.Add(fb4hPackage);
                    }
                    
                    var operationTimeBytes = totalAnswerData.Skip(90).Take(3).ToArray();

                    // This undoes the reversal: reversed bytes 90, 91 and 92 are original bytes 2,
                    // 1 and 0, so swapping them gives original bytes 0, 1 and 2 in their sent
                    // order.
                    byte[] operationTimeBytesReversed = new byte[3];
                    operationTimeBytesReversed[0] = operationTimeBytes[2];
                    operationTimeBytesReversed[1] = operationTimeBytes[1];
                    operationTimeBytesReversed[2] = operationTimeBytes[0];

                    // Only the last package carries the counter, and that package holds the six
                    // bytes that follow the counter in the original data; the other fourteen
                    // packages leave it unset here.
                    fb4HPackages.Last().OperationTimeCounter = _answerParserUtils.ByteArrayToInt(operationTimeBytesReversed);

                    Log.Message(string.Format("{0} Operation Timer : {1}", LogTag, fb4HPackages.Last().OperationTimeCounter));

                    return fb4HPackages;
                }
                throw new AnswerParserException("ParseFb4H() throwed an AnswerParserException - FitBit Data is invalid");
            }
            catch (System.Exception e)
            {
                // Every exception type is caught here, so the invalid-length exception above is
                // itself wrapped, producing a nested AnswerParserException.
                throw new AnswerParserException("ParseFb4H() throwed an AnswerParserException", e);
            }
        }

        protected Fb4HPackage ConvertSinglePackageToFb4HPackage(byte[] inputBytes)
        {
            // Returns null for any length other than six; ParseFb4H always passes exactly six
            // bytes.
            if (inputBytes != null && 6 == inputBytes.Length)
            {
                IList<byte> fb4HData = inputBytes.ToList();

                // Bytes 0 to 3 are each read twice, once with the boolean flag false and once with
                // it true, giving two 4-bit values per byte. Bytes 4 and 5 become LevelMax and
                // LevelMean through a whole-byte conversion.
                var fbhPackage = new Fb4HPackage()
                {
                    OwnVoiceRaw = _answerParserUtils.Convert4BitsToInteger(fb4HData.Skip(0).Take(1).Single(), false),
                    Wind = _answerParserUtils.Convert4BitsToDouble(fb4HData.Skip(0).Take(1).Single(), 4, true),
                    Class6Raw = _answerParserUtils.Convert4BitsToInteger(fb4HData.Skip(1).Take(1).Single(), false),
                    Class5Raw = _answerParserUtils.Convert4BitsToInteger(fb4HData.Skip(1).Take(1).Single(), true),
                    Class4Raw = _answerParserUtils.Convert4BitsToInteger(fb4HData.Skip(2).Take(1).Single(), false),
                    Class3Raw = _answerParserUtils.Convert4BitsToInteger(fb4HData.Skip(2).Take(1).Single(), true),
                    Class2Raw = _answerParserUtils.Convert4BitsToInteger(fb4HData.Skip(3).Take(1).Single(), false),
                    Class1Raw = _answerParserUtils.Convert4BitsToInteger(fb4HData.Skip(3).Take(1).Single(), true),
                    LevelMax = _answerParserUtils.ConvertByteToDouble(fb4HData.Skip(4).Take(1).Single(), 1),
                    LevelMean = _answerParserUtils.ConvertByteToDouble(fb4HData.Skip(5).Take(1).Single(), 1)
                };
                return fbhPackage;
            }
            return null;
        }
    }
}
