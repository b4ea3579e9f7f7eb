/*
 * Swings the ride with the base sine motor while the joint angle stays inside maxAngle and
 * constraintThatAllowsLoop does not apply, and otherwise spins the transform freely. During
 * swinging it measures rotation speed each step. On hand-over it keeps that speed's sign, eases
 * toward maxAngle * speed and scales by a curve over the hinge angle. After a loop, sine swinging
 * resumes only once the angle comes within 1 degree and enforceAngle has been called.
 */
using UnityEngine;

public class Meteor_SinToContinuousHandOver : SinMotorRideElement {
    public RideConstraint constraintThatAllowsLoop;
    public HingeJoint jointForMeasuringAngle;

    float measuredRotationSpeed;
    float maxRotationSpeed;
    float lastRotation;
    bool savedDirection;
    float direction;

    AnimationCurve loopSpeedCurve;
    bool enforcedAngleAfterLoop = true;

    protected void Start(){
        maxRotationSpeed = maxAngle * speed;
        prepareLoopSpeedCurve();
    }

    void prepareLoopSpeedCurve(){
        loopSpeedCurve = new AnimationCurve();
        loopSpeedCurve.AddKey(0, 1);

        loopSpeedCurve.AddKey(90, 1);
        // Keys are hinge angles in degrees: full speed up to 90 on the positive side, 0.9 at -90
        // and a quarter at either 180 end.
        loopSpeedCurve.AddKey(180, 0.25f);

        loopSpeedCurve.AddKey(-90, 0.9f);
        loopSpeedCurve.AddKey(-180, 0.25f); 
    }

    protected override void doUpdate(){ 
        
        bool willLoopThisTime = constraintThatAllowsLoop.Applies();      
        float currentRotation = calculateRotation();
        bool normalSwingPossible = isNormalSwingPossible();
        bool calculateMeasuredRotationSpeed = true;

        if(!willLoopThisTime && normalSwingPossible && enforcedAngleAfterLoop){
            base.doUpdate();
            savedDirection = false;
        }else{
            calculateMeasuredRotationSpeed = false;
            bool previousAngleNotYetEnforced = !willLoopThisTime && normalSwingPossible;


        if(previousAngleNotYetEnforced){
            float angle = currentAngle();
            if(Mathf.Abs(angle) < 1f && !enforcedAngleAfterLoop){
                enforceAngle(angle, direction);
                enforcedAngleAfterLoop = true;
            }
        }

        if(!savedDirection){
            // Taken once per free-spin phase from the last measured speed, because savedDirection
            // is reset only while the base swing runs.
            direction = Mathf.Sign(measuredRotationSpeed);
            savedDirection = true;
        }
        
        measuredRotationSpeed = Mathf.Lerp(measuredRotationSpeed, direction * maxRotationSpeed, timeStep());
        myTransform.Rotate(calculateSwingSpeedFactor() * axisToRotateAround * measuredRotationSpeed * timeStep());
        if(!previousAngleNotYetEnforced){
             enforcedAngleAfterLoop = false;
        }
        }

        if(calculateMeasuredRotationSpeed){
            measuredRotationSpeed = (currentRotation - lastRotation) / timeStep();
            lastRotation = currentRotation; 
        }
   }

    bool isNormalSwingPossible(){
        return Mathf.Abs(currentAngle()) < maxAngle;
    }

    float calculateSwingSpeedFactor(){
        float angle = currentAngle();
        // Multiplying by -direction makes the curve's sides follow the spin direction instead of
        // the raw angle sign.
        return loopSpeedCurve.Evaluate(direction * -1 * angle);
    }

    float currentAngle(){
        return jointForMeasuringAngle.angle;
    }
}
