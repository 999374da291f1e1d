1#WithDelay#1#20
