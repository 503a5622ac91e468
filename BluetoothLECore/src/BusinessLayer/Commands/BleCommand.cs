/*
 * Packs a command into the five-byte payload returned by GetCommandString, built from a
 * classifier, a command id, trigger and acknowledgement flags, a sound indicator and six small
 * values. Subclasses choose a constructor to set the values and defaults. Callers then read the
 * packed bytes or the ToString summary.
 */
using System.Collections.Generic;
using Foundation.Core.BusinessLayer.Commands;
using Foundation.Core.BusinessLayer.Configuration;

namespace BluetoothLE.Core.BusinessLayer.Commands{public abstract class BleCommand:ICommand{
public EnumAck Ack;
public string CharacteristicUuid;
/// <summary>
/// Defaults to Both, so the parameterless constructor also targets both sides.
/// </summary>
private EnumEarSide _hiSide=EnumEarSide.Both;
public EnumBleOperation Operation;
public string ServiceUuid;
private SoundIndicator _soundIndicator;
protected EnumTrigger Trigger;
public byte Value1;
public byte Value2;
public byte Value3;
public byte Value4;
public byte Value5;
public byte Value6;

protected BleCommand(){}

protected BleCommand(byte value){
Value1=value;
Value5=Value4=Value3=Value2=Value6=0;
HiSide=EnumEarSide.Both;
Trigger=EnumTrigger.DirectExecution;
Ack=EnumAck.WithAcknowledgement;
SoundIndicator=SoundIndicator.SlideTone;
}

/// <summary>
/// Only the side is set here. Trigger, Ack and SoundIndicator keep their enum default (zero)
/// values, unlike the other value-taking constructors, which set DirectExecution,
/// WithAcknowledgement and SlideTone.
/// </summary>
protected BleCommand(EnumEarSide hiSide){
HiSide=hiSide;

}
protected BleCommand(byte value,SoundIndicator soundIndicator){
Value1=value;
Value5=Value4=Value3=Value2=Value6=0;
HiSide=EnumEarSide.Both;
Trigger=EnumTrigger.DirectExecution;
Ack=EnumAck.WithAcknowledgement;
SoundIndicator=soundIndicator;
}
protected BleCommand(byte value,EnumEarSide hiSide){
Value1=value;
Value5=Value4=Value3=Value2=Value6=0;
HiSide=hiSide;
Trigger=EnumTrigger.DirectExecution;
Ack=EnumAck.WithAcknowledgement;
SoundIndicator=SoundIndicator.SlideTone;
}

protected BleCommand(IDictionary<EnumFourBandEqualizer,int> value,EnumEarSide hiSide){
HiSide=hiSide;
Trigger=EnumTrigger.DirectExecution;
Ack=EnumAck.WithAcknowledgement;
SoundIndicator=SoundIndicator.SlideTone;
}

protected BleCommand(byte commandID,byte value){
CommandId=commandID;
Value1=value;
Value5=Value4=Value3=Value2=Value6=0;
HiSide=EnumEarSide.Both;
Trigger=EnumTrigger.DirectExecution;
Ack=EnumAck.WithAcknowledgement;
SoundIndicator=SoundIndicator.SlideTone;
}

public byte CommandId{get;set;}
public EnumCommandClassifier Classifier{get;set;}
public EnumEarSide HiSide{get{return _hiSide;
}set{_hiSide=value;
}}

public SoundIndicator SoundIndicator{get{return _soundIndicator;
}set{_soundIndicator=value;
}}

/// <summary>
/// Byte order is: the classifier; then Trigger, Ack and CommandId ORed together; then
/// SoundIndicator in bit 7 with Value6 shifted to bit 3 and Value5 below it; then Value4/Value3 and
/// Value2/Value1 as high/low nibbles. Example: Value2=3 and Value1=5 give 0x35. Nothing is masked,
/// so a nibble value above 15 ORs into its neighbouring field.
/// </summary>
public virtual byte[] GetCommandString(){
return new[]{
(byte)Classifier,
(byte)((int)Trigger|(int)Ack|CommandId),
(byte)((int)SoundIndicator<<7|(Value6 << 3)|Value5),
(byte)((Value4 << 4)|Value3),
(byte)((Value2 << 4)|Value1)
};
}

public override string ToString(){
return string.Format("Classifier={0}; ",Classifier)+
string.Format("CommandID={0}; ",CommandId)+
string.Format("HiSide={0}; ",HiSide)+
string.Format("Value={0}; ",Value1)+
string.Format("Value2={0}; ",Value2)+
string.Format("Value3={0}; ",Value3)+
string.Format("Value4={0}; ",Value4)+
string.Format("Value5={0}; ",Value5)+
string.Format("Value6={0};",Value6);
}
}}
