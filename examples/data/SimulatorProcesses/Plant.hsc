# A case file of the simulator-automation stand-in: the model the simulator is launched on.
[Top.Data.T1]
type = Real
value = 12.5
