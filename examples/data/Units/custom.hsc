# User units of a HYSYS case (format: stubs/Cxs/CxsCase.cs): "dpsi" (a tenth of a psi) is psia with factor 10 and
# operation 1 ("*"), the value in psia times 10.
[Top.appModel.Variables."UserUnit Type Name".dpsi]
value = Pressure
[Top.appModel.Variables."English UserUnit Type Name".dpsi]
value = Pressure
[Top.appModel.Variables."UserUnit Operation".dpsi]
value = 1
[Top.appModel.Variables."UserUnit Factor".dpsi]
value = 10
[Top.appModel.Variables."UserUnit Offset".dpsi]
value = 0
[Top.appModel.Variables."UserUnit Base Type Name".dpsi]
value = psia
